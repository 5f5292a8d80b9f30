using System;
using System.Windows.Forms;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// PENDING (issue 6): the date range and folder of the invoices.
    /// </summary>
    public class FormSceltaDate : Form
    {
        public FormSceltaDate(string dirSave) { DirSave = dirSave; }
        public DateTime DataDa { get; private set; }
        public DateTime DataA { get; private set; }
        public string DirSave { get; private set; }
    }
}
