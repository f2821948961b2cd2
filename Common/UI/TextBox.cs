/*
 * Hosts a plain text box docked to fill a user control and passes its text, colours, read-only
 * state, auto-complete and password masking straight through to it. The inner box's TextChanged
 * and KeyDown are raised again as this control's own events, so handlers attached here fire.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// The suite's text box: a container around a plain text box that forwards its text, events,
    /// focus and password masking.
    /// </summary>
    public class TextBox : UserControl
    {
        /// <summary>
        /// Every property below reads this box directly, so there is no second copy of the text to
        /// keep in step.
        /// </summary>
        private readonly System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();

        public TextBox()
        {
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.BorderStyle = BorderStyle.FixedSingle;
            // The user types into the inner box, so without these handlers, handlers on the
            // container would never fire; the sender they see is the container.
            this.textBox.TextChanged += (sender, e) => this.OnTextChanged(e);
            this.textBox.KeyDown += (sender, e) => this.OnKeyDown(e);
            // Fill docking makes the container's size set the box's size.
            this.Controls.Add(this.textBox);
        }

        /// <summary>
        /// UserControl hides Text from the designer; these attributes put it back in the property
        /// grid and have the designer save it.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value; }
        }

        public AutoCompleteMode AutoCompleteMode
        {
            get { return this.textBox.AutoCompleteMode; }
            set { this.textBox.AutoCompleteMode = value; }
        }

        public AutoCompleteSource AutoCompleteSource
        {
            get { return this.textBox.AutoCompleteSource; }
            set { this.textBox.AutoCompleteSource = value; }
        }

        public Color TextBackColor
        {
            get { return this.textBox.BackColor; }
            set { this.textBox.BackColor = value; }
        }

        public bool ReadOnly
        {
            get { return this.textBox.ReadOnly; }
            set { this.textBox.ReadOnly = value; }
        }

        public char PasswordChar
        {
            get { return this.textBox.PasswordChar; }
            set { this.textBox.PasswordChar = value; }
        }

        /// <summary>
        /// The container stores no colour of its own; the inner box's colour is the value.
        /// </summary>
        public override Color ForeColor
        {
            get { return this.textBox.ForeColor; }
            set { this.textBox.ForeColor = value; }
        }

        /// <summary>
        /// Gives the inner text box the focus.
        /// </summary>
        public new bool Focus()
        {
            // Because this hides Control.Focus with new, a call through a Control-typed reference
            // focuses the container, not the inner box.
            return this.textBox.Focus();
        }
    }
}
