/*
 * A row is a height plus its columns, kept in order.
 */
using System.Collections.Generic;

namespace BombsAway
{
    public class Row
    {
        public float Height;
        public List<Column> Columns = new List<Column>();
    }
}
