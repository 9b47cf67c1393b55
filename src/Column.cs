/*
 * Plain layout data: Item bundles a string with the colour and font to draw it in, and Column
 * gives one item a width and a left, centre or right justification.
 */
using Microsoft.Xna.Framework.Graphics;


namespace BombsAway
{
    public class Item
    {
        public string text;
        public Microsoft.Xna.Framework.Graphics.Color textColor;
        public SpriteFont font;

        public Item(string text, Microsoft.Xna.Framework.Graphics.Color color, SpriteFont font)
        {
            this.text = text;
            this.textColor = color;
            this.font = font;
        }
    }

    public class Column
    {
        public enum Justifications
        {
            Left = 0, Center = 1, Right = 2,
        }

        public float Width;
        public Item Text;
        public Justifications Justification;
    }
}
