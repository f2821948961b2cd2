/*
 * Shows a four-level signal icon driven by the IPing interface of the hardware that is set.
 * SetHardware moves the PingValueReciever subscription from the old device to the new one and
 * hides the icon until a value arrives. SetStrength and HideIndicator re-post themselves to the UI
 * thread when called from another thread.
 */
using System;
using System.Windows.Forms;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.SuiteCommon.SuiteUi
{
  public class SignalStrength : UserControl
  {
    private IPing ping;

    public SignalStrength()
    {
      InitializeComponent();
      // Starts with no image, clearing the one the designer set.
      pictureBox1.Image = null;
    }

    public void SetHardware(IGeneralHardware hardware)
    {
      if (ping != null)
      {
        ping.PingValueReciever -= SetStrength;
      }
      HideIndicator();
      // Null hardware, or hardware without IPing, leaves the indicator hidden with no
      // subscription.
      ping = hardware?.GetInterface<IPing>();
      if (ping != null)
      {
        ping.PingValueReciever += SetStrength;
      }
    }

    public void SetStrength(float normalizedSignalStrength)
    {
      if (InvokeRequired)
      {
        BeginInvoke( new MethodInvoker(() => { SetStrength( normalizedSignalStrength ); } ) );
        return;
      }

      // Rounds to whole percent, so 0.62 gives 62 and the 50 to 74 image. Inputs above about
      // 327.67 overflow short and throw.
      int strengthInPercent = Convert.ToInt16(normalizedSignalStrength * 100.0f);

      if (strengthInPercent < 25)
        pictureBox1.Image = ZALNERO.SuiteCommon.SuiteUi.Properties.Resources.BTType2_0;
      if( strengthInPercent >= 25 && strengthInPercent < 50 )
        pictureBox1.Image = ZALNERO.SuiteCommon.SuiteUi.Properties.Resources.BTType2_1;
      if( strengthInPercent >= 50 && strengthInPercent < 75 )
        pictureBox1.Image = ZALNERO.SuiteCommon.SuiteUi.Properties.Resources.BTType2_2;
      if (strengthInPercent >= 75 )
        pictureBox1.Image = ZALNERO.SuiteCommon.SuiteUi.Properties.Resources.BTType2_3;

      // A zero reading does not reveal a hidden indicator, but any other value, including a
      // negative one, shows it. For example, 0.004 rounds to 0 and stays hidden, while 0.1 shows
      // the lowest image.
      if (strengthInPercent == 0 && !pictureBox1.Visible)
        return;

      pictureBox1.Visible = true;
    }

    public void HideIndicator()
    {
      if (InvokeRequired)
      {
        BeginInvoke(new MethodInvoker(HideIndicator));
        return;
      }
      pictureBox1.Visible = false;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      // The device outlives the control, so it must not keep calling it.
      if (disposing && ping != null)
      {
        ping.PingValueReciever -= SetStrength;
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      pictureBox1 = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
      SuspendLayout();
      //
      // pictureBox1
      //
      pictureBox1.Image = ZALNERO.SuiteCommon.SuiteUi.Properties.Resources.BTType2_0;
      pictureBox1.Location = new System.Drawing.Point(0, 0);
      pictureBox1.Margin = new System.Windows.Forms.Padding(0);
      pictureBox1.Name = "pictureBox1";
      pictureBox1.Size = new System.Drawing.Size(34, 34);
      pictureBox1.TabIndex = 0;
      pictureBox1.TabStop = false;
      //
      // SignalStrength
      //
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      BackColor = System.Drawing.Color.Transparent;
      Controls.Add(pictureBox1);
      Margin = new System.Windows.Forms.Padding(0);
      Name = "SignalStrength";
      Size = new System.Drawing.Size(32, 32);
      ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
      ResumeLayout(false);
    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox pictureBox1;
  }
}
