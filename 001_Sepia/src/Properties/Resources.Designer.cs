namespace Sepia.Properties
{
    /// <summary>
    /// Strongly typed access to the images of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Sepia.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap refresh2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("refresh2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap redo2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("redo2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap undo3
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("undo3", resourceCulture); }
        }

        internal static System.Drawing.Bitmap media_beginning
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("media_beginning", resourceCulture); }
        }

        internal static System.Drawing.Bitmap media_end
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("media_end", resourceCulture); }
        }

        internal static System.Drawing.Bitmap media_step_forward
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("media_step_forward", resourceCulture); }
        }

        internal static System.Drawing.Bitmap media_step_back
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("media_step_back", resourceCulture); }
        }
    }
}
