namespace LiveEditor
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public static class RichTextBoxExtensions
    {
        // One Font per style, made once and shared by every call. The box may keep drawing with a
        // font it was given, so the fonts are kept rather than disposed.
        private static readonly Dictionary<FontStyle, Font> Fonts = new Dictionary<FontStyle, Font>();

        /// <summary>
        /// Add Text at the end of RichtextBox with certain text properties
        /// </summary>
        /// <param name="box"></param>
        /// <param name="text"></param>
        /// <param name="color"></param>
        /// <param name="Style"></param>
        public static void AppendText(this RichTextBox box, string text, Color color, FontStyle Style, FontStyle Underline)
        {
            // Putting the caret at the end makes the colour and font below apply only to the
            // appended text.
            box.SelectionStart = box.TextLength;
            box.SelectionColor = color;
            // The two styles are OR-ed, so passing FontStyle.Regular for either argument just
            // leaves the other unchanged.
            Font font;
            if (!Fonts.TryGetValue(Style | Underline, out font))
                Fonts[Style | Underline] = font = new Font("Times New Roman", 12, (Style | Underline));
            box.SelectionFont = font; 
            box.AppendText(text);
            // Resetting colour and font after the append keeps later typing and the trailing space
            // in the box's default look.
            box.SelectionLength = box.TextLength;
            box.SelectionColor = box.ForeColor;
            box.SelectionFont = box.Font;
            // A space is always appended after the text, so the next call's text is separated from
            // this one.
            box.AppendText(" ");
        }

        /// <summary>
        /// Add Text at the end of RichtextBox with certain tex properties without adding breakpoint at the end
        /// </summary>
        /// <param name="box"></param>
        /// <param name="text"></param>
        /// <param name="color"></param>
        /// <param name="Style"></param>
        public static void AppendColor(this RichTextBox box, string text, Color color, FontStyle Style, FontStyle Underline)
        {

            // Same steps as AppendText, including the trailing space.
            box.SelectionStart = box.TextLength;
            box.SelectionColor = color;
            Font font;
            if (!Fonts.TryGetValue(Style | Underline, out font))
                Fonts[Style | Underline] = font = new Font("Times New Roman", 12, (Style | Underline));
            box.SelectionFont = font;
            box.AppendText(text);
            box.SelectionLength = box.TextLength;
            box.SelectionColor = box.ForeColor;
            box.SelectionFont = box.Font;
            box.AppendText(" ");
        }
    }
}
