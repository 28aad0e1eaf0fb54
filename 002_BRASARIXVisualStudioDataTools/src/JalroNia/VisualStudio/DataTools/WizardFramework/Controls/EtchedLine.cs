namespace JalroNia.VisualStudio.DataTools.WizardFramework.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// EtchedLine class
    /// </summary>
    public class EtchedLine : Control
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EtchedLine"/> class.
        /// </summary>
        public EtchedLine()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// The default size.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(75, 2);
            }
        }

        /// <summary>
        /// Gets/Sets the Width.
        /// </summary>
        [Browsable(true), Category("Layout"), Description("Gets/Sets the width of the line")]
        public new int Width
        {
            get { return this.Size.Width; }

            set
            {
                this.Size = new Size(value, 2);
            }
        }

        #endregion
        #region Methods

        /// <summary>
        ///  Handle the oncoming painting.
        /// </summary>
        /// <param name="pe">
        /// The paint event
        /// </param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics graphics = pe.Graphics;
            using (Pen pen = new Pen(Color.FromArgb(128, 128, 128)))
            {
                graphics.DrawLine(pen, new Point(0, 0), new Point(this.Width, 0));
            }
            
            graphics.DrawLine(Pens.White, new Point(0, 1), new Point(this.Width, 1));
            base.OnPaint(pe);
        }
        #endregion
    }
}
