namespace Seldavex.Common.HardwareTools.Models
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    using Seldavex.Common.HardwareTools.Handlers;

    using ZALNERO.Common.GeneralHardware;

    /// <summary>
    /// The instrument a calibration program works on: found by product id through the factory, connected and tracked.
    /// </summary>
    public class HardwareModel : INotifyPropertyChanged
    {
        private readonly ProductIdList productIds;

        private readonly Func<int, IGeneralHardware> factory;

        private readonly bool calibrationMode;

        private bool isConnected;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareModel"/> class; the hardware of the first product id
        /// is created at once.
        /// </summary>
        /// <param name="productIds">The product ids accepted, tried in order.</param>
        /// <param name="factory">Creates the hardware for a product id.</param>
        /// <param name="calibrationMode">Whether the hardware is put into calibration mode once connected.</param>
        public HardwareModel(ProductIdList productIds, Func<int, IGeneralHardware> factory, bool calibrationMode)
        {
            this.productIds = productIds;
            this.factory = factory;
            this.calibrationMode = calibrationMode;
            this.SetHardware(factory(productIds.First()));
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the hardware.
        /// </summary>
        public IGeneralHardware Hardware { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the hardware is connected.
        /// </summary>
        public bool IsConnected
        {
            get { return this.isConnected; }
            private set
            {
                this.isConnected = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsConnected)));
            }
        }

        /// <summary>
        /// Connects to the first product id whose device answers.
        /// </summary>
        public void TryConnect()
        {
            foreach (int productId in this.productIds)
            {
                if (this.Hardware.ProductId != productId)
                {
                    this.SetHardware(this.factory(productId));
                }

                if (this.Hardware.Connect(-1))
                {
                    if (this.calibrationMode)
                    {
                        this.Hardware.GetInterface<ICalibrationManager>()?.SetCalibrationMode(true);
                    }

                    this.IsConnected = true;
                    return;
                }
            }

            this.IsConnected = false;
        }

        /// <summary>
        /// Disconnects the hardware.
        /// </summary>
        public void Disconnect()
        {
            this.Hardware.Disconnect();
            this.IsConnected = false;
        }

        /// <summary>
        /// Gets an interface of the hardware, or null when it has none.
        /// </summary>
        public T GetInterface<T>()
        {
            return this.Hardware.GetInterface<T>();
        }

        private void SetHardware(IGeneralHardware hardware)
        {
            if (this.Hardware != null)
            {
                this.Hardware.ConnectionLost -= this.OnConnectionLost;
            }

            this.Hardware = hardware;
            hardware.ConnectionLost += this.OnConnectionLost;
        }

        private void OnConnectionLost()
        {
            this.IsConnected = false;
        }
    }
}
