namespace Sepia.Resources.AdditionalText
{
    /// <summary>
    /// Strongly typed access to the texts of SepiaStringTable.resx.
    /// </summary>
    internal class SepiaStringTable
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Sepia.Resources.AdditionalText.SepiaStringTable", typeof(SepiaStringTable).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string WINDOW_TITLE
        {
            get { return ResourceManager.GetString("WINDOW_TITLE", resourceCulture); }
        }

        internal static string IDS_ERROR_LOADING_MULTI_TIF
        {
            get { return ResourceManager.GetString("IDS_ERROR_LOADING_MULTI_TIF", resourceCulture); }
        }

        internal static string IDS_NO_IMAGE
        {
            get { return ResourceManager.GetString("IDS_NO_IMAGE", resourceCulture); }
        }

        internal static string IDS_AUTOMATIC
        {
            get { return ResourceManager.GetString("IDS_AUTOMATIC", resourceCulture); }
        }

        internal static string IDS_NONE
        {
            get { return ResourceManager.GetString("IDS_NONE", resourceCulture); }
        }

        internal static string IDS_CCITT_MODIFIED_HUFFMAN_RLE
        {
            get { return ResourceManager.GetString("IDS_CCITT_MODIFIED_HUFFMAN_RLE", resourceCulture); }
        }

        internal static string IDS_CCITT_GROUP_3FAX_ENCODING
        {
            get { return ResourceManager.GetString("IDS_CCITT_GROUP_3FAX_ENCODING", resourceCulture); }
        }

        internal static string IDS_CCITT_GROUP_4FAX_ENCODING
        {
            get { return ResourceManager.GetString("IDS_CCITT_GROUP_4FAX_ENCODING", resourceCulture); }
        }

        internal static string IDS_LZW
        {
            get { return ResourceManager.GetString("IDS_LZW", resourceCulture); }
        }

        internal static string IDS_JPEG_DCT
        {
            get { return ResourceManager.GetString("IDS_JPEG_DCT", resourceCulture); }
        }

        internal static string IDS_ADOBE_DEFLATE
        {
            get { return ResourceManager.GetString("IDS_ADOBE_DEFLATE", resourceCulture); }
        }

        internal static string IDS_MACINTOSH_RLE
        {
            get { return ResourceManager.GetString("IDS_MACINTOSH_RLE", resourceCulture); }
        }

        internal static string IDS_DEFLATE
        {
            get { return ResourceManager.GetString("IDS_DEFLATE", resourceCulture); }
        }
    }
}
