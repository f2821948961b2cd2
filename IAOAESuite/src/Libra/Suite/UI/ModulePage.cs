using System;
using System.Windows.Forms;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.SuiteCommon.SuiteCommonLibrary.Interfaces;
using ZALNERO.SuiteCommon.SuiteUi;

namespace ZALNERO.Libra.Suite.UI
{
    /// <summary>
    /// A module's page: its buttons above the list of the results.
    /// </summary>
    public class ModulePage : UserControl
    {
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        private readonly IConfiguration configuration;

        private readonly ModuleId moduleId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModulePage"/> class.
        /// </summary>
        protected ModulePage(IConfiguration configuration, ModuleId moduleId)
        {
            this.configuration = configuration;
            this.moduleId = moduleId;
            this.Controls.Add(this.Results);
            this.Controls.Add(this.buttons);
        }

        /// <summary>
        /// Gets the list of the results as they arrive.
        /// </summary>
        public ListBox Results { get; } = new ListBox { Dock = DockStyle.Fill };

        /// <summary>
        /// Adds a button that runs the action when clicked; an error goes to the user as the module's message.
        /// </summary>
        protected void AddButton(string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) =>
            {
                try
                {
                    click();
                }
                catch (Exception exception)
                {
                    SuiteMessage.Show(this.FindForm(), this.configuration, this.moduleId, exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            this.buttons.Controls.Add(button);
        }

        /// <summary>
        /// Runs the action on the page's thread; the instrument raises its events on its own.
        /// </summary>
        protected void OnUiThread(Action action)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
