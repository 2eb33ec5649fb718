/*
 * A combo box that paints colour swatches itself. The closed box always shows the Color property,
 * and the open list is refilled with a fixed palette of eight colours each time it drops down.
 * Picking an item stores it in Color and raises SelectedColorChanged. Setting Color from code
 * raises nothing and only repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRINENOR.EngineComponents.ColorPicker
{
    /// <summary>
    /// A drop-down of theme colours: the closed box shows the chosen colour, and choosing a colour
    /// from the list raises SelectedColorChanged.
    /// </summary>
    public class OfficeColorPicker : ComboBox
    {
        private static readonly Color[] palette =
        {
            Color.FromArgb(0, 169, 254), Color.FromArgb(43, 87, 154), Color.FromArgb(183, 71, 42), Color.FromArgb(33, 115, 70),
            Color.FromArgb(128, 57, 123), Color.FromArgb(255, 140, 0), Color.FromArgb(68, 68, 68), Color.Black
        };

        private Color color;

        public event EventHandler SelectedColorChanged;

        public OfficeColorPicker(IContainer container)
        {
            // Registering with the container means the picker is disposed together with it.
            container.Add(this);
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Invalidate();
            }
        }

        /// <summary>The palette replaces the designer's placeholder item when the list opens.</summary>
        protected override void OnDropDown(EventArgs e)
        {
            // Example: with an ItemHeight of 16 the list is 16 × 8 + 2 = 130 pixels high, so all
            // eight colours show without scrolling.
            DropDownHeight = ItemHeight * palette.Length + 2;
            Items.Clear();
            foreach (var entry in palette) Items.Add(entry);
            base.OnDropDown(e);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            // Only a user's commit of a Color item updates Color and raises the event.
            if (SelectedItem is Color chosen)
            {
                Color = chosen;
                SelectedColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // List rows show their own palette colour. The edit area (ComboBoxEdit state) and an
            // index of -1 show the stored colour, so the closed box reflects Color rather than the
            // selected item.
            var shown = e.Index >= 0 && Items[e.Index] is Color entry && (e.State & DrawItemState.ComboBoxEdit) == 0 ? entry : color;
            using (var brush = new SolidBrush(shown))
            {
                e.Graphics.FillRectangle(brush, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);
            }
        }
    }
}
