/*
 * A Panel that collapses to MinimumSize.Height and expands back to ExpandedHeight, either when
 * clicked while CanToggle is set or when Minimized is assigned directly. Setting Minimized resizes
 * first and raises Collapsed or Expanded afterwards, so handlers see the new height. Assigning the
 * current value does nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNERO.Common.UI
{
    /// <summary>
    /// A container that collapses to its minimum height and expands to <see cref="ExpandedHeight"/>;
    /// a click on it toggles it while <see cref="CanToggle"/> is set.
    /// </summary>
    public class MenuGroupBox : Panel
    {
        /// <summary>
        /// Starts false, so the box begins expanded at its designed height, and a first assignment
        /// of false raises no event.
        /// </summary>
        private bool minimized;

        public delegate void CollapsedHandler(MenuGroupBox sender);

        public delegate void ExpandedHandler(MenuGroupBox sender);

        public enum FormatFlag
        {
            Nowrap,
        }

        public enum CaptionStyleEnum
        {
            Underline,
        }

        public event CollapsedHandler Collapsed;

        public event ExpandedHandler Expanded;

        public StringAlignment CaptionAlignment { get; set; }

        public FormatFlag CaptionFormatFlag { get; set; }

        public CaptionStyleEnum CaptionStyle { get; set; }

        public HorizontalAlignment CaptionTextAlign { get; set; }

        public bool HideControlsInCaption { get; set; }

        public bool CanToggle { get; set; } = true;

        public int ExpandedHeight { get; set; }

        /// <summary>
        /// Collapses or expands the box; a change raises <see cref="Collapsed"/> or <see cref="Expanded"/>.
        /// </summary>
        public bool Minimized
        {
            get { return this.minimized; }
            set
            {
                if (value == this.minimized)
                {
                    return;
                }

                this.minimized = value;
                if (value)
                {
                    this.Height = this.MinimumSize.Height;
                    this.Collapsed?.Invoke(this);
                }
                else
                {
                    // An ExpandedHeight at or below the minimum, such as the default 0, leaves the
                    // height unchanged, though Expanded is still raised.
                    if (this.ExpandedHeight > this.MinimumSize.Height)
                    {
                        this.Height = this.ExpandedHeight;
                    }

                    this.Expanded?.Invoke(this);
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // base.OnClick raises Click before the toggle, so Click handlers still see the old
            // Minimized state.
            base.OnClick(e);
            if (this.CanToggle)
            {
                this.Minimized = !this.Minimized;
            }
        }
    }
}
