namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's check box.
    /// </summary>
    public class CheckBox : System.Windows.Forms.CheckBox
    {
    }
}
