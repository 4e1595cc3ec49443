using System.Windows.Forms;

namespace CallaRen
{
    /// <summary>
    /// One channel's list on the screen view: a grid with id, time, value, unit and state.
    /// </summary>
    public class UssCoreEx
    {
        public DataGridView dgvj = new DataGridView();

        public UssCoreEx()
        {
            dgvj.ReadOnly = true;
            dgvj.RowHeadersVisible = false;
            foreach (string name in new string[] { "id", "time", "value", "unit", "state" })
            {
                dgvj.Columns.Add(name, name);
            }
        }
    }
}
