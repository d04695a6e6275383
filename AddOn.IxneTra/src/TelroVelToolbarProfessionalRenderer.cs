/*
 * Paints a dark toolbar theme on top of CustomToolStripProfessionalRenderer: white text and
 * arrows, a vertical gray gradient behind the strip, and a near-black fill with a black one-pixel
 * frame on hovered buttons, drop-down buttons and menu items. Pressed drop-down buttons get their
 * own gradient, and items tagged with a HelpAboutCommand get no button background. The image
 * margin and strip border are not drawn. States not handled here fall through to the base
 * renderer.
 */
namespace AddOn.IxneTra
{
    using B3.CoreKit;
    using TELTATRO.CoreKit;
    using TELTATRO.AppKit;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class TelroVelToolbarProfessionalRenderer : CustomToolStripProfessionalRenderer
    {
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            if (e.Item.Enabled)
            {
                e.ArrowColor = Color.White;
            }//if
            else
            {
                e.ArrowColor = Color.Gray;
            }//else

            base.OnRenderArrow(e);

        }//fcn OnRenderArrow

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Tag is HelpAboutCommand)
            {
                return;
            }//if

            if (e.Item.Selected)
            {
                Graphics graphics = e.Graphics;
                // Width and height are cut by one because DrawRectangle reaches one pixel past the
                // right and bottom edges. A 24×22 button gives a 23×21 rectangle whose frame fits
                // inside pixels 0–23 and 0–21.
                Rectangle r = new Rectangle(Point.Empty, new Size(e.Item.Bounds.Width - 1,
                    e.Item.Bounds.Height - 1));

                using (Brush brush = new SolidBrush(Color.FromArgb(38, 38, 38)))
                {
                    graphics.FillRectangle(brush, r);
                }

                using (Pen pen = new Pen(Color.Black, 1f))
                {
                    graphics.DrawRectangle(pen, r);
                }
            }
            else
            {
                base.OnRenderButtonBackground(e);
            }

        }//fcn OnRenderButtonBackground


        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
          
            // Pressed is checked before Selected, so a pressed, hovered drop-down shows the
            // (53,51,53)-to-(91,91,91) gradient rather than the hover fill.
            if (e.Item.Pressed)
            {
                Graphics graphics = e.Graphics;
                Rectangle r = new Rectangle(Point.Empty, new Size(e.Item.Bounds.Width - 1,
                    e.Item.Bounds.Height - 1));

                Color color1 = Color.FromArgb(53, 51, 53);
                Color color2 = Color.FromArgb(91, 91, 91);

                using (Brush brush = new LinearGradientBrush(r, color1, color2, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, r);
                }

            }//if
            else if (e.Item.Selected)
            {
                Graphics graphics = e.Graphics;
                Rectangle r = new Rectangle(Point.Empty, new Size(e.Item.Bounds.Width - 1,
                    e.Item.Bounds.Height - 1));

                using (Brush brush = new SolidBrush(Color.FromArgb(38, 38, 38)))
                {
                    graphics.FillRectangle(brush, r);
                }

                using (Pen pen = new Pen(Color.Black, 1f))
                {
                    graphics.DrawRectangle(pen, r);
                }

            }//if
            else
            {
                base.OnRenderDropDownButtonBackground(e);
            }//else

        }//fcn OnRenderDropDownButtonBackground

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
        }//fcn OnRenderImageMargin

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            // Menu items with an image show no check mark; their Checked state is left as it is.
            if (e.Item is ToolStripMenuItem && e.Item.Image != null)
            {
                return;
            }

            base.OnRenderItemCheck(e);
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.TextColor = Color.White;
            base.OnRenderItemText(e);
        }

        /// <summary>
        /// With background rendering on, the strip is filled from (91,91,91) at the top to
        /// (53,51,53) at the bottom and the base is not called. With it off, the base draws the
        /// background instead.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (this.EnableRenderToolStripBackground)
            {
                if (!this.EnableRoundBorder)
                {
                    e.Graphics.SetClip(e.AffectedBounds);
                }//if

                Graphics graphics = e.Graphics;
                Rectangle r = e.AffectedBounds;

                Color color1 = Color.FromArgb(91, 91, 91);
                Color color2 = Color.FromArgb(53, 51, 53);

                using (Brush brush = new LinearGradientBrush(r, color1, color2, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, r);
                }
            }//if
            else
            {
                base.OnRenderToolStripBackground(e);
            }//else

        }//fcn OnRenderToolStripBackground

        /// <summary>
        /// Left empty, so no strip border is drawn.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Selected)
            {
                Graphics graphics = e.Graphics;
                // Uses ContentRectangle rather than the item's full bounds, so the hover fill
                // stays inside the content area.
                Rectangle r = e.Item.ContentRectangle;

                using (Brush brush = new SolidBrush(Color.FromArgb(38, 38, 38)))
                {
                    graphics.FillRectangle(brush, r);
                }

                using (Pen pen = new Pen(Color.Black, 1f))
                {
                    // The frame starts one pixel higher and is one pixel taller than the fill. For
                    // a content rectangle of (2,2,100,20) the frame is (2,1,100,21), so its top
                    // edge sits just above the fill at y=1 and its bottom edge just below it at
                    // y=22.
                    graphics.DrawRectangle(pen, new Rectangle(r.Left, r.Top - 1, r.Width, r.Height + 1));
                }
            }
            else
            {
                base.OnRenderMenuItemBackground(e);
            }
        }
    }//class TelroVelToolbarProfessionalRenderer

}// namespace AddOn.IxneTra
