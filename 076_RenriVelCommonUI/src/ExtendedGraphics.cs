using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using RenriVel.Utils;
using ColorPreset = RenriVel.Common.UI.ColorPreset;

namespace RenriVel.Common.UI
{
    public static class ExtendedGraphics
    {
        /// <summary>
        /// Upper bound on the characters handed to DrawString and MeasureString by the *Trimmed
        /// helpers. A null string passes through unchanged, because a lifted comparison against a
        /// null length is false.
        /// </summary>
        private const int MAX_TEXT_LENGTH = 1024;

        /// <summary>
        /// Fill a round rectangle in the current graphics.
        /// </summary>
        /// <param name="rect">Rectangle area to be filled.</param>
        /// <param name="radius">Draw rectangle's radius.</param>
        public static void FillRoundRectangle(this Graphics @this, Brush brush, Rectangle rect, Int32 radius)
        {
            FillRoundRectangle(@this, brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        /// <summary>
        /// Fill a round rectangle in the current graphics.
        /// </summary>
        /// <param name="rect">Rectangle area to be filled.</param>
        /// <param name="radius">Draw rectangle's radius.</param>
        public static void FillRoundRectangle(this Graphics @this, Brush brush, RectangleF rect, Single radius)
        {
            FillRoundRectangle(@this, brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        /// <summary>
        /// Fill a round rectangle in the current graphics.
        /// </summary>
        /// <param name="x">The x-axis coordinate of the left upper corner of the rectangle area to be filled.</param>
        /// <param name="y">The y-axis coordinate of the left upper corner of the rectangle area to be filled.</param>
        /// <param name="width">The width of the rectangle area drawn.</param>
        /// <param name="height">The height of the rectangle area to be filled.</param>
        /// <param name="radius">draw rectangle's radius.</param>
        public static void FillRoundRectangle(this Graphics @this, Brush brush, Int32 x, Int32 y, Int32 width, Int32 height, Int32 radius)
        {
            var rx = Convert.ToSingle(x);
            var ry = Convert.ToSingle(y);
            var rw = Convert.ToSingle(width);
            var rh = Convert.ToSingle(height);
            var rr = Convert.ToSingle(radius);
            FillRoundRectangle(@this, brush, rx, ry, rw, rh, rr);
        }

        /// <summary>
        /// Fill a round rectangle in the current graphics.
        /// </summary>
        /// <param name="x">The x-axis coordinate of the left upper corner of the rectangle area to be filled.</param>
        /// <param name="y">The y-axis coordinate of the left upper corner of the rectangle area to be filled.</param>
        /// <param name="width">The width of the rectangle area drawn.</param>
        /// <param name="height">The height of the rectangle area to be filled.</param>
        /// <param name="radius">draw rectangle's radius.</param>
        public static void FillRoundRectangle(this Graphics @this, Brush brush, Int32 x, Int32 y, Int32 width, Int32 height, Int32 radius, Boolean toprounded, Boolean bottomrounded)
        {
            var rx = Convert.ToSingle(x);
            var ry = Convert.ToSingle(y);
            var rw = Convert.ToSingle(width);
            var rh = Convert.ToSingle(height);
            var rr = Convert.ToSingle(radius);
            FillRoundRectangle(@this, brush, rx, ry, rw, rh, rr, toprounded, bottomrounded);
        }

        public static void FillRoundRectangle(this Graphics @this, Brush brush, Single x, Single y, Single width, Single height, Single radius)
        {
            using (var path = GetRoundedRect(new RectangleF(x, y, width, height), radius))
            {
                @this.FillPath(brush, path);
            }
        }

        public static void FillRoundRectangle(this Graphics @this, Brush brush, Single x, Single y, Single width, Single height, Single radius, Boolean toprounded, Boolean bottomrounded)
        {
            using (var path = GetRoundedRect(new RectangleF(x, y, width, height), radius, toprounded, bottomrounded))
            {
                @this.FillPath(brush, path);
            }
        }
        
        public static void FillRoundRectangle(this Graphics @this, Brush brush, Single x, Single y, Single width, Single height, Single radius, Boolean topleftrounded, Boolean bottomleftrounded, Boolean toprightrounded, Boolean bottomrightrounded)
        {
            using (var path = GetRoundedRect(new RectangleF(x, y, width, height), radius, topleftrounded, bottomleftrounded, toprightrounded, bottomrightrounded))
            {
                @this.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Always rounds the top-right, bottom-right and bottom-left corners of the bubble body.
        /// </summary>
        public static void FillBubble(this Graphics @this, Brush brush, Single x, Single y, Single width, Single height, Single radius, Single bubbleArmWidth, Single bubbleArmHeight)
        {
            using (var path = GetBubbleShape(new RectangleF(x, y, width, height), radius, bubbleArmWidth, bubbleArmHeight, true, true, true))
            {
                @this.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Draw a round rectangle in the current graphics.
        /// </summary>
        /// <param name="pen">Draw rectangle pen.</param>
        /// <param name="x">The x-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="y">The y-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="width">The width of the rectangle area drawn.</param>
        /// <param name="height">The height of the rectangle area drawn.</param>
        /// <param name="radius">Draw rectangle's radius.</param>
        public static void DrawRoundRectangle(this Graphics @this, Pen pen, Int32 x, Int32 y, Int32 width, Int32 height, Int32 radius)
        {
            var rx = Convert.ToSingle(x);
            var ry = Convert.ToSingle(y);
            var rw = Convert.ToSingle(width);
            var rh = Convert.ToSingle(height);
            var rr = Convert.ToSingle(radius);
            DrawRoundRectangle(@this, pen, rx, ry, rw, rh, rr);
        }

        /// <summary>
        /// Draw a round rectangle in the current graphics.
        /// </summary>
        /// <param name="pen">Draw rectangle pen.</param>
        /// <param name="rect">Rectangle area drawn</param>
        /// <param name="radius">Draw rectangle's radius.</param>
        public static void DrawRoundRectangle(this Graphics @this, Pen pen, Rectangle rect, Int32 radius)
        {
            DrawRoundRectangle(@this, pen, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        /// <summary>
        /// Draw a round rectangle in the current graphics.
        /// </summary>
        /// <param name="pen">Draw rectangle pen.</param>
        /// <param name="rect">Rectangle area drawn</param>
        /// <param name="radius">Draw rectangle's radius.</param>
        public static void DrawRoundRectangle(this Graphics @this, Pen pen, RectangleF rect, Int32 radius)
        {
            DrawRoundRectangle(@this, pen, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        /// <summary>
        /// Draw a round rectangle in the current graphics.
        /// </summary>
        /// <param name="pen">Draw rectangle pen.</param>
        /// <param name="x">The x-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="y">The y-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="width">The width of the rectangle area drawn.</param>
        /// <param name="height">The height of the rectangle area drawn.</param>
        /// <param name="radius">draw rectangle's radius.</param>
        public static void DrawRoundRectangle(this Graphics @this, Pen pen, Single x, Single y, Single width, Single height, Single radius)
        {
            using (var path = GetRoundedRect(new RectangleF(x, y, width, height), radius))
            {
                @this.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Draw a round rectangle in the current graphics.
        /// </summary>
        /// <param name="pen">Draw rectangle pen.</param>
        /// <param name="x">The x-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="y">The y-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="width">The width of the rectangle area drawn.</param>
        /// <param name="height">The height of the rectangle area drawn.</param>
        /// <param name="radius">draw rectangle's radius.</param>
        public static void DrawRoundRectangle(this Graphics @this, Pen pen, Int32 x, Int32 y, Int32 width, Int32 height, Int32 radius, Boolean toprounded, Boolean bottomrounded)
        {
            var rx = Convert.ToSingle(x);
            var ry = Convert.ToSingle(y);
            var rw = Convert.ToSingle(width);
            var rh = Convert.ToSingle(height);
            var rr = Convert.ToSingle(radius);
            // This overload draws nothing when width or height is not positive, even though the
            // path builder would accept it.
            if ((width > 0) && (height > 0))
            {
                DrawRoundRectangle(@this, pen, rx, ry, rw, rh, rr, toprounded, bottomrounded);
            }
        }

        /// <summary>
        /// Draw a round rectangle in the current graphics.
        /// </summary>
        /// <param name="pen">Draw rectangle pen.</param>
        /// <param name="x">The x-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="y">The y-axis coordinate of the left upper corner of the rectangle area drawn.</param>
        /// <param name="width">The width of the rectangle area drawn.</param>
        /// <param name="height">The height of the rectangle area drawn.</param>
        /// <param name="radius">draw rectangle's radius.</param>
        public static void DrawRoundRectangle(this Graphics @this, Pen pen, Single x, Single y, Single width, Single height, Single radius, Boolean toprounded, Boolean bottomrounded)
        {
            using (var path = GetRoundedRect(new RectangleF(x, y, width, height), radius, toprounded, bottomrounded))
            {
                @this.DrawPath(pen, path);
            }
        }

        public static void DrawRoundRectangle(this Graphics @this, Pen pen, Single x, Single y, Single width, Single height, Single radius, Boolean topleftrounded, Boolean bottomleftrounded, Boolean toprightrounded, Boolean bottomrightrounded)
        {
            using (var path = GetRoundedRect(new RectangleF(x, y, width, height), radius, topleftrounded, bottomleftrounded, toprightrounded, bottomrightrounded))
            {
                @this.DrawPath(pen, path);
            }
        }
        /// <summary>
        /// Always rounds the top-right, bottom-right and bottom-left corners of the bubble body.
        /// </summary>
        public static void DrawBubble(this Graphics @this, Pen pen, Single x, Single y, Single width, Single height, Single radius, Single bubbleArmWidth, Single bubbleArmHeight)
        {
            using (var path = GetBubbleShape(new RectangleF(x, y, width, height), radius, bubbleArmWidth, bubbleArmHeight, true, true, true))
            {
                @this.DrawPath(pen, path);
            }
        }

        public static void DrawColor(this Graphics @this, Int32? color, Rectangle bounds)
        {
            if (color != null)
            {
                // The incoming value carries only RGB, so OR-ing in 0xff000000 forces full
                // opacity. For example, 0x336699 becomes 0xFF336699. The unchecked cast is needed
                // because 0xff000000 is outside the Int32 range.
                var colorPreset = new ColorPreset(Color.FromArgb(unchecked((Int32)0xff000000) | color.Value));
                using (var borderpen = new Pen(colorPreset.NonactiveEventBorder))
                {
                    // DrawRectangle also paints the right and bottom edge pixels, so width and
                    // height are reduced by one to keep the outline inside bounds.
                    @this.DrawRectangle(borderpen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }
                using (var oBB = new SolidBrush(colorPreset.ActiveBackgroundLeft))
                {
                    // Shrinks the fill by one pixel on every side so it sits inside the border.
                    // bounds is a struct parameter, so the caller's rectangle is not affected.
                    bounds.Inflate(-1, -1);
                    @this.FillRectangle(oBB, bounds);
                }
            }
            else
            {
                using (var oBB = new SolidBrush(Color.White))
                {
                    @this.FillRectangle(oBB, bounds);
                }

                // Anti-aliasing is switched on only for the diagonal "no colour" line. The
                // previous mode is restored before the border is drawn, so the border stays crisp.
                var oldSmoothingMode = @this.SmoothingMode;
                @this.SmoothingMode = SmoothingMode.AntiAlias;

                using (var p = new Pen(Color.Red))
                {
                    @this.DrawLine(p, bounds.Left, bounds.Bottom - 1, bounds.Width - 1, 0);
                }
                @this.SmoothingMode = oldSmoothingMode;
                using (var p = new Pen(Color.Black))
                {
                    @this.DrawRectangle(p, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }
            }
        }

        public static void DrawStringTrimmed(this Graphics @this, String s, Font font, Brush brush, Single x, Single y)
        {
            var text = (s?.Length > MAX_TEXT_LENGTH) ? s.Substring(0, MAX_TEXT_LENGTH) : s;
            @this.DrawString(text, font, brush, x, y);
        }
        public static void DrawStringTrimmed(this Graphics @this, String s, Font font, Brush brush, Point pt)
        {
            var text = (s?.Length > MAX_TEXT_LENGTH) ? s.Substring(0, MAX_TEXT_LENGTH) : s;
            @this.DrawString(text, font, brush, pt);
        }
        public static void DrawStringTrimmed(this Graphics @this, String s, Font font, Brush brush, Rectangle rect)
        {
            var text = (s?.Length > MAX_TEXT_LENGTH) ? s.Substring(0, MAX_TEXT_LENGTH) : s;
            @this.DrawString(text, font, brush, rect);
        }
        public static void DrawStringTrimmed(this Graphics @this, String s, Font font, Brush brush, Single x, Single y, StringFormat format)
        {
            var text = (s?.Length > MAX_TEXT_LENGTH) ? s.Substring(0, MAX_TEXT_LENGTH) : s;
            @this.DrawString(text, font, brush, x, y, format);
        }
        public static void DrawStringTrimmed(this Graphics @this, String s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
        {
            var text = (s?.Length > MAX_TEXT_LENGTH) ? s.Substring(0, MAX_TEXT_LENGTH) : s;
            @this.DrawString(text, font, brush, layoutRectangle, format);
        }

        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font, SizeF layoutArea, StringFormat stringFormat, out Int32 charactersFitted, out Int32 linesFilled)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font, layoutArea, stringFormat, out charactersFitted, out linesFilled);
        }

        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font, Int32 width)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font, width);
        }

        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font, Int32 width, StringFormat format)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font, width, format);
        }
        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font, PointF origin, StringFormat stringFormat)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font, origin, stringFormat);
        }
        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font, SizeF layoutArea, StringFormat stringFormat)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font, layoutArea, stringFormat);

        }
        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font);
        }
        public static SizeF MeasureStringTrimmed(this Graphics @this, String text, Font font, SizeF layoutArea)
        {
            var t = (text?.Length > MAX_TEXT_LENGTH) ? text.Substring(0, MAX_TEXT_LENGTH) : text;
            return @this.MeasureString(t, font, layoutArea);
        }

        /// <summary>
        /// 得到指定矩形的圆角矩形绘图路径
        /// </summary>
        /// <param name="baseRect">基础矩形</param>
        /// <param name="radius">圆角半径（小于等于0时获取原始矩形）</param>
        /// <returns>指定矩形的圆角矩形绘图路径</returns>
        public static GraphicsPath GetRoundedRect(RectangleF baseRect, Single radius)
        {
            // 如果矩形无实际区域，就简单的加入一个空矩形后返回（没必要计算圆角了）
            if (radius <= 0.0F || baseRect.Width <= 0.0F || baseRect.Height <= 0.0F)
            {
                var orgpath = new GraphicsPath();
                orgpath.AddRectangle(baseRect);
                orgpath.CloseFigure();
                return orgpath;
            }

            // 如果半径大于等于矩形区域的1/2时，就是一个蒙皮形状
            if (radius >= Math.Min(baseRect.Width, baseRect.Height) / 2.0)
                return GetCapsule(baseRect);

            // 将矩形转成圆角矩形
            var diameter = radius * 2.0F;
            // Each corner arc is traced inside a diameter-sized square. The square is moved to
            // each corner in clockwise order: top-left at 180°, top-right at 270°, bottom-right at
            // 0°, bottom-left at 90°. GraphicsPath connects consecutive arcs with straight edges,
            // so no explicit lines are added.
            var sizeF = new SizeF(diameter, diameter);
            var arc = new RectangleF(baseRect.Location, sizeF);
            var path = new GraphicsPath();
            // 左上角
            path.AddArc(arc, 180, 90);
            // 右上角
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            // 右下角
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            // 左下角
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);
            // 闭合曲线
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Same outline as above, but only the top pair or the bottom pair of corners may be
        /// rounded. There is no capsule case; instead the arc box is clamped to the rectangle's
        /// width and height.
        /// </summary>
        public static GraphicsPath GetRoundedRect(RectangleF baseRect, Single radius, Boolean toprounded, Boolean bottomrounded)
        {
            if (radius <= 0.0F || baseRect.Width <= 0.0F || baseRect.Height <= 0.0F)
            {
                var orgpath = new GraphicsPath();
                orgpath.AddRectangle(baseRect);
                orgpath.CloseFigure();
                return orgpath;
            }

            var diameter = radius * 2.0F;
            // The diameter is capped at the full side length, not half of it. A radius of 30 on a
            // 40x20 rectangle gives a 40x20 arc box.
            var diameterX = Math.Min(diameter, baseRect.Width);
            var diameterY = Math.Min(diameter, baseRect.Height);

            var path = new GraphicsPath();

            if (toprounded)
            {
                var arc = new RectangleF(baseRect.Left, baseRect.Top, diameterX, diameterY);
                // 左上角
                path.AddArc(arc, 180, 90);
                // 右上角
                arc.X = baseRect.Right - diameterX;
                path.AddArc(arc, 270, 90);
            }
            else
            {
                // When a pair of corners is square, one straight edge replaces both arcs. The path
                // then continues from its end point to the next segment.
                path.AddLine(baseRect.Left, baseRect.Top, baseRect.Right, baseRect.Top);
            }

            if (bottomrounded)
            {
                var arc = new RectangleF(baseRect.Right - diameterX, baseRect.Bottom - diameterY, diameterX, diameterY);
                // 右下角
                path.AddArc(arc, 0, 90);
                // 左下角
                arc.X = baseRect.Left;
                path.AddArc(arc, 90, 90);
            }
            else
            {
                path.AddLine(baseRect.Right, baseRect.Bottom, baseRect.Left, baseRect.Bottom);
            }

            // 闭合曲线
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// 得到指定矩形的圆角矩形绘图路径
        /// </summary>
        /// <param name="baseRect">基础矩形</param>
        /// <param name="radius">圆角半径</param>
        /// <param name="topleftrounded">true, если скруглить верхний левый угол</param>
        /// <param name="bottomleftrounded">true, если скруглить нижний левый угол</param>
        /// <param name="toprightrounded">true, если скруглить верхний правый угол</param>
        /// <param name="bottomrightrounded">true, если скруглить нижний правый угол</param>
        /// <returns>指定矩形的圆角矩形绘图路径</returns>
        public static GraphicsPath GetRoundedRect(RectangleF baseRect, Single radius, Boolean topleftrounded, Boolean bottomleftrounded, Boolean toprightrounded, Boolean bottomrightrounded)
        {
            // When a side is shorter than the requested diameter, the arc box on that axis becomes
            // half the side. For example, width 10 with radius 8 gives rawDiameter 16 and
            // diameterX 5. The horizontal and vertical sizes can differ, so corners may be
            // elliptical.
            var rawDiameter = (radius * 2.0F);
            var diameterX = (baseRect.Width < rawDiameter) ? (baseRect.Width / 2.0F) : rawDiameter;
            var diameterY = (baseRect.Height < rawDiameter) ? (baseRect.Height / 2.0F) : rawDiameter;

            // This check runs after the diameters are derived. Any non-positive size or a
            // collapsed arc box falls back to the plain rectangle, so no zero-sized arc is ever
            // added.
            if ((radius <= 0.0F) || (baseRect.Width <= 0.0F) || (baseRect.Height <= 0.0F) || (diameterX == 0) || (diameterY == 0))
            {
                var orgpath = new GraphicsPath();
                orgpath.AddRectangle(baseRect);
                orgpath.CloseFigure();
                return orgpath;
            }

            var path = new GraphicsPath();

            // These are the inner limits where the straight edges stop when the adjacent corner is
            // rounded. Gaps between an arc's end and the next line's start are bridged by
            // GraphicsPath's automatic joining.
            var left = (baseRect.Left + diameterX);
            var right = (baseRect.Right - diameterX);
            var top = (baseRect.Top + diameterY);
            var bottom = (baseRect.Bottom - diameterY);

            // top left
            if (topleftrounded)
            {
                path.AddArc(baseRect.Left, baseRect.Top, diameterX, diameterY, 180, 90);
            }
            // Every edge is added even when both of its corners are square. This keeps the segment
            // order fixed as top, right, bottom, then closing left.
            path.AddLine(topleftrounded ? left : baseRect.Left, baseRect.Top, toprightrounded ? right : baseRect.Right, baseRect.Top);
            // top right
            if (toprightrounded)
            {
                path.AddArc(right, baseRect.Top, diameterX, diameterY, 270, 90);
            }
            path.AddLine(baseRect.Right, toprightrounded ? top : baseRect.Top, baseRect.Right, bottomrightrounded ? bottom : baseRect.Bottom);
            // bottom right
            if (bottomrightrounded)
            {
                path.AddArc(right, bottom, diameterX, diameterY, 0, 90);
            }
            path.AddLine(bottomrightrounded ? right : baseRect.Right, baseRect.Bottom, bottomleftrounded ? left : baseRect.Left, baseRect.Bottom);
            // bottom left
            if (bottomleftrounded)
            {
                path.AddArc(baseRect.Left, bottom, diameterX, diameterY, 90, 90);
            }
            // The left edge is never added explicitly; CloseFigure draws it from the last point
            // back to the first.
            path.CloseFigure();
            return path;
        }

        public static GraphicsPath GetRoundedRectForRegion(RectangleF baseRect, Single radius, Boolean topleftrounded, Boolean bottomleftrounded, Boolean toprightrounded, Boolean bottomrightrounded)
        {
            // "kinda works" but draws corners outside of bounding box in some cases.
            var rawDiameter = (radius * 2.0F);
            // A non-positive radius or size gives a plain rectangle path, as in the other
            // builders.
            if ((radius <= 0.0F) || (baseRect.Width <= 0.0F) || (baseRect.Height <= 0.0F))
            {
                var orgpath = new GraphicsPath();
                orgpath.AddRectangle(baseRect);
                orgpath.CloseFigure();
                return orgpath;
            }
            // smallerSide is half the shorter side and limits both diameters. For example, 40x20
            // with radius 6 gives rawDiameter 12, smallerSide 10, and diameterX = diameterY = 10.
            var smallerSide = Math.Min(baseRect.Width, baseRect.Height) / 2.0F;
            // diameterX is two less than the raw diameter but never below 1, and never larger than
            // smallerSide.
            var diameterX = Math.Min(smallerSide, Math.Max(rawDiameter - 2, 1));   // to make sure corners don't overlap top/bottom borders
            var diameterY = Math.Min(smallerSide, rawDiameter);

            var path = new GraphicsPath();
            // top left
            if (topleftrounded)
            {
                path.AddArc(baseRect.Left, baseRect.Top, diameterX, diameterX, 180, 90);
            }
            path.AddLine(topleftrounded ? diameterX : baseRect.Left, baseRect.Top, toprightrounded ? diameterX : baseRect.Right, baseRect.Top);
            // top right
            if (toprightrounded)
            {
                path.AddArc(baseRect.Right - diameterY, baseRect.Top, diameterY, diameterY, 270, 90);
            }
            path.AddLine(baseRect.Right, toprightrounded ? diameterY : baseRect.Top, baseRect.Right, bottomrightrounded ? baseRect.Bottom - (diameterY / 2) : baseRect.Bottom);
            // bottom right
            if (bottomrightrounded)
            {
                path.AddArc(baseRect.Right - diameterY, baseRect.Bottom - diameterY, diameterY, diameterY, 0, 90);
            }
            path.AddLine(bottomrightrounded ? baseRect.Right - (diameterY / 2) : baseRect.Right, baseRect.Bottom, bottomleftrounded ? baseRect.Left + diameterY : baseRect.Left, baseRect.Bottom);
            // bottom left
            if (bottomleftrounded)
            {
                path.AddArc(baseRect.Left, baseRect.Bottom - diameterY, diameterY, diameterY, 90, 90);
            }
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Speech-bubble outline. The tail strip occupies the left bubbleArmWidth columns but only
        /// the top bubbleArmHeight rows. The body lies to the right of x = Left + bubbleArmWidth.
        /// The top-left corner is always square.
        /// </summary>
        public static GraphicsPath GetBubbleShape(RectangleF baseRect,
                                                  Single radius,
                                                  Single bubbleArmWidth,
                                                  Single bubbleArmHeight,
                                                  Boolean toprightrounded,
                                                  Boolean bottomrightrounded,
                                                  Boolean bottomleftrounded)
        {
            // When the rectangle is narrower than the arm width plus the radius, the body has no
            // room for a rounded bottom. In that case the bottom and lower-left corners are drawn
            // square.
            var armFullWidth = (baseRect.Width < bubbleArmWidth + radius);

            // no round corners
            if (radius <= 0.0F)
            {
                // With no radius, the outline goes: full top edge, right edge, bottom back to the
                // arm's inner x, up to the tail's lower edge, then left to the outer edge. Both
                // branches trace that same outline.
                var orgpath = new GraphicsPath();
                orgpath.AddLine(baseRect.Left, baseRect.Top, baseRect.Right, baseRect.Top);
                if (armFullWidth)
                {
                    orgpath.AddLine(baseRect.Right, baseRect.Top, baseRect.Right, baseRect.Bottom);
                    orgpath.AddLine(baseRect.Right, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Bottom);
                    orgpath.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Top + bubbleArmHeight);
                    orgpath.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Top + bubbleArmHeight, baseRect.X, baseRect.Top + bubbleArmHeight);
                }
                else
                {
                    orgpath.AddLine(baseRect.Right, baseRect.Top, baseRect.Right, baseRect.Bottom);
                    orgpath.AddLine(baseRect.Right, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Bottom);
                    orgpath.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Y + bubbleArmHeight);
                }
                orgpath.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Y + bubbleArmHeight, baseRect.Left, baseRect.Y + bubbleArmHeight);
                orgpath.CloseFigure();
                return orgpath;
            }

            var path = new GraphicsPath();

            // Despite the names, these hold the arc box size. That is the radius itself, or half
            // the side when the side is shorter than twice the radius.
            var diameterX = (baseRect.Width < radius * 2) ? (baseRect.Width / 2.0F) : radius;
            var diameterY = (baseRect.Height < radius * 2) ? (baseRect.Height / 2.0F) : radius;

            // left is where the bottom edge stops before the bottom-left arc of the body, measured
            // from the arm's inner edge.
            var left = (baseRect.Left + bubbleArmWidth + diameterX);
            var right = (baseRect.Right - diameterX);
            var top = (baseRect.Top + diameterY);
            var bottom = (baseRect.Bottom - diameterY);

            // top side
            path.AddLine(baseRect.Left, baseRect.Top, toprightrounded ? right : baseRect.Right, baseRect.Top);

            // top right - round
            if (toprightrounded)
                path.AddArc(right, baseRect.Top, diameterX, diameterY, 270, 90);

            // right
            if (armFullWidth)
            {
                path.AddLine(baseRect.Right, toprightrounded ? top : baseRect.Top, baseRect.Right, baseRect.Bottom);
                path.AddLine(baseRect.Right, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Bottom);
                path.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Top + bubbleArmHeight);
                path.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Top + bubbleArmHeight, baseRect.X, baseRect.Top + bubbleArmHeight);
            }
            else
            {
                path.AddLine(baseRect.Right, toprightrounded ? top : baseRect.Top, baseRect.Right, bottomrightrounded ? bottom : baseRect.Bottom);

                // bottom right - round
                if (bottomrightrounded)
                    path.AddArc(right, bottom, diameterX, diameterY, 0, 90);

                // add appendix
                if (bottom > baseRect.Top + bubbleArmHeight)
                {
                    path.AddLine(bottomrightrounded ? right : baseRect.Right, baseRect.Bottom, bottomleftrounded ? left : baseRect.Left, baseRect.Bottom);
                    // bottom left - round
                    if (bottomleftrounded)
                        path.AddArc(baseRect.Left + bubbleArmWidth, bottom, diameterX, diameterY, 90, 90);

                    path.AddLine(baseRect.Left + bubbleArmWidth, bottom, baseRect.Left + bubbleArmWidth, baseRect.Y + bubbleArmHeight);
                }
                else
                {
                    path.AddLine(bottomrightrounded ? right : baseRect.Right, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Bottom);

                    // bottom left - not round
                    path.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Bottom, baseRect.Left + bubbleArmWidth, baseRect.Y + bubbleArmHeight);
                }
            }

            // This closing segment forms the tail's lower edge back to the outer left. CloseFigure
            // then adds the outer left edge up to the starting point.
            path.AddLine(baseRect.Left + bubbleArmWidth, baseRect.Y + bubbleArmHeight, baseRect.Left, baseRect.Y + bubbleArmHeight);

            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// 获取药丸形状路径
        /// </summary>
        /// <param name="baseRect">基础矩形</param>
        /// <returns>药丸形状路径</returns>
        private static GraphicsPath GetCapsule(RectangleF baseRect)
        {
            var path = new GraphicsPath();
            try
            {
                Single diameter;
                RectangleF arc;
                if (baseRect.Width > baseRect.Height)
                {
                    // 水平椭圆
                    diameter = baseRect.Height;
                    var sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // The left cap sweeps 180° starting at the bottom (90°). The right cap
                    // continues from the top (270°), so the straight top and bottom edges come
                    // from path joining.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // 垂直椭圆
                    diameter = baseRect.Width;
                    var sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // 圆形
                    path.AddEllipse(baseRect);
                }
            }
            catch(Exception)
            {
                // Any failure while adding the arcs leaves at least an ellipse in the rectangle.
                path.AddEllipse(baseRect);
            }
            finally
            {
                // 闭合曲线
                path.CloseFigure();
            }
            return path;
        }

        /// <summary>
        /// Vertices are taken as a closed ring, with the last vertex joined to the first.
        /// Consecutive vertices must differ: a zero-length edge leads to division by zero when
        /// normalising. An empty array yields an empty path.
        /// </summary>
        public static GraphicsPath CreateRoundedPolygonPath(PointF[] vertices, float radius)
        {
            int count = vertices.Length;

            // Compute filletStart and filletEnd points for each vertex.
            PointF[] filletStart = new PointF[count];
            PointF[] filletEnd = new PointF[count];

            for (int i = 0; i < count; i++)
            {
                PointF prev = vertices[(i + count - 1) % count];
                PointF curr = vertices[i];
                PointF next = vertices[(i + 1) % count];

                // Vector from current to prev.
                PointF inVec = new PointF(prev.X - curr.X, prev.Y - curr.Y);
                // Vector from current to next.
                PointF outVec = new PointF(next.X - curr.X, next.Y - curr.Y);

                float inLen = (float)Math.Sqrt(inVec.X * inVec.X + inVec.Y * inVec.Y);
                float outLen = (float)Math.Sqrt(outVec.X * outVec.X + outVec.Y * outVec.Y);

                // Offset: the radius, but at most half of the shorter adjacent edge.
                float offset = Math.Min(radius, Math.Min(inLen, outLen) / 2);
                // The fillet starts on the incoming edge, offset units back from the vertex. It
                // ends on the outgoing edge, offset units forward.
                filletStart[i] = new PointF(
                    curr.X + inVec.X / inLen * offset,
                    curr.Y + inVec.Y / inLen * offset);
                filletEnd[i] = new PointF(
                    curr.X + outVec.X / outLen * offset,
                    curr.Y + outVec.Y / outLen * offset);
            }

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();

            // For each vertex, draw a Bezier curve from filletStart through the vertex to filletEnd,
            // then a line to the next vertex's filletStart.
            for (int i = 0; i < count; i++)
            {
                PointF v = vertices[i];
                int next = (i + 1) % count;
                // Convert quadratic curve (start -> control -> end) to cubic Bezier control points:
                PointF cp1 = new PointF(
                    filletStart[i].X + 2f / 3 * (v.X - filletStart[i].X),
                    filletStart[i].Y + 2f / 3 * (v.Y - filletStart[i].Y));
                PointF cp2 = new PointF(
                    filletEnd[i].X + 2f / 3 * (v.X - filletEnd[i].X),
                    filletEnd[i].Y + 2f / 3 * (v.Y - filletEnd[i].Y));
                // Add the cubic Bezier segment:
                path.AddBezier(filletStart[i], cp1, cp2, filletEnd[i]);
                // Draw a straight line from this fillet end to the next fillet start.
                path.AddLine(filletEnd[i], filletStart[next]);
            }
            path.CloseFigure();
            return path;
        }

        #region TemporarySmoothingMode
        /// <summary>
        /// Returns a handle whose disposal restores only the settings that were passed. Previous
        /// values are captured at the time of the call, so nested uses must be disposed in reverse
        /// order to end up at the original state.
        /// </summary>
        public static IDisposable SetSmoothingModeTemporarily(this Graphics g,
                                                              SmoothingMode? smoothingMode = null,
                                                              InterpolationMode? interpolationMode = null,
                                                              PixelOffsetMode? pixelOffsetMode = null)
        {
            var prevSmoothingMode = g.SmoothingMode;
            var prevInterpolationMode = g.InterpolationMode;
            var prevPixelOffsetMode = g.PixelOffsetMode;

            if (smoothingMode.HasValue)
                g.SmoothingMode = smoothingMode.Value;
            if (interpolationMode.HasValue)
                g.InterpolationMode = interpolationMode.Value;
            if (pixelOffsetMode.HasValue)
                g.PixelOffsetMode = pixelOffsetMode.Value;

            // The closure keeps g alive until disposal. Disposing after g itself has been disposed
            // touches a disposed Graphics.
            return ActionDisposable.Create(() =>
            {
                if (smoothingMode.HasValue)
                    g.SmoothingMode = prevSmoothingMode;
                if (interpolationMode.HasValue)
                    g.InterpolationMode = prevInterpolationMode;
                if (pixelOffsetMode.HasValue)
                    g.PixelOffsetMode = prevPixelOffsetMode;
            });
        }
        #endregion
    }
}
