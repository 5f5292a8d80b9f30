using System.Drawing;
using System.Globalization;
using System.Resources;

namespace InvioSpeseSanitarie.Properties
{
    /// <summary>
    /// The program's images (Resources.resx), by name.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("InvioSpeseSanitarie.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap add2
        {
            get { return (Bitmap)ResourceManager.GetObject("add2", Culture); }
        }

        internal static Bitmap check2
        {
            get { return (Bitmap)ResourceManager.GetObject("check2", Culture); }
        }

        internal static Bitmap delete2
        {
            get { return (Bitmap)ResourceManager.GetObject("delete2", Culture); }
        }

        internal static Bitmap document_find
        {
            get { return (Bitmap)ResourceManager.GetObject("document_find", Culture); }
        }

        internal static Bitmap edit
        {
            get { return (Bitmap)ResourceManager.GetObject("edit", Culture); }
        }

        internal static Bitmap excel
        {
            get { return (Bitmap)ResourceManager.GetObject("excel", Culture); }
        }

        internal static Bitmap export2
        {
            get { return (Bitmap)ResourceManager.GetObject("export2", Culture); }
        }

        internal static Bitmap folder2_blue
        {
            get { return (Bitmap)ResourceManager.GetObject("folder2_blue", Culture); }
        }

        internal static Bitmap help2
        {
            get { return (Bitmap)ResourceManager.GetObject("help2", Culture); }
        }

        internal static Bitmap import1
        {
            get { return (Bitmap)ResourceManager.GetObject("import1", Culture); }
        }

        internal static Bitmap index
        {
            get { return (Bitmap)ResourceManager.GetObject("index", Culture); }
        }

        internal static Bitmap pdficon_small
        {
            get { return (Bitmap)ResourceManager.GetObject("pdficon_small", Culture); }
        }

        internal static Bitmap selection_delete
        {
            get { return (Bitmap)ResourceManager.GetObject("selection_delete", Culture); }
        }

        internal static Bitmap undo
        {
            get { return (Bitmap)ResourceManager.GetObject("undo", Culture); }
        }

        internal static Bitmap view
        {
            get { return (Bitmap)ResourceManager.GetObject("view", Culture); }
        }
    }
}
