using System.IO;

namespace Config.WinAPIHelper
{
    /// <summary>
    /// Folder operations of the setup that also handle read-only files, as files copied from the
    /// setup media are.
    /// </summary>
    public static class DirectoryEx
    {
        /// <summary>
        /// Deletes the folder with everything below it; a missing folder is no error.
        /// </summary>
        public static void Delete(string path)
        {
            Delete(new DirectoryInfo(path));
        }

        /// <summary>
        /// Deletes the folder, with everything below it when recursive is set.
        /// </summary>
        public static void Delete(string path, bool recursive)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (!dirInfo.Exists) return;
            if (recursive)
            {
                Delete(dirInfo);
            }
            else
            {
                DeleteAllFiles(path);
                dirInfo.Delete();
            }
        }

        public static void Delete(DirectoryInfo dirInfo)
        {
            if (!dirInfo.Exists) return;
            foreach (FileInfo file in dirInfo.GetFiles("*", SearchOption.AllDirectories))
            {
                file.IsReadOnly = false;
            }
            dirInfo.Delete(true);
        }

        /// <summary>
        /// Deletes the files of the folder that match the pattern; subfolders stay.
        /// </summary>
        public static void DeleteFiles(string path, string searchPattern)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (!dirInfo.Exists) return;
            foreach (FileInfo file in dirInfo.GetFiles(searchPattern))
            {
                file.IsReadOnly = false;
                file.Delete();
            }
        }

        public static void DeleteAllFiles(string path)
        {
            DeleteFiles(path, "*");
        }

        /// <summary>
        /// Copies the folder with everything below it. The copies are writable; existing files are
        /// replaced only when overwrite is set. A missing source throws DirectoryNotFoundException.
        /// </summary>
        public static void Copy(string sourcePath, string targetPath, bool overwrite)
        {
            DirectoryInfo source = new DirectoryInfo(sourcePath);
            if (!source.Exists)
            {
                throw new DirectoryNotFoundException("Source folder not found: " + sourcePath);
            }
            Directory.CreateDirectory(targetPath);
            foreach (FileInfo file in source.GetFiles())
            {
                FileInfo target = new FileInfo(Path.Combine(targetPath, file.Name));
                if (target.Exists && overwrite)
                {
                    target.IsReadOnly = false;
                }
                file.CopyTo(target.FullName, overwrite).IsReadOnly = false;
            }
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                Copy(dir.FullName, Path.Combine(targetPath, dir.Name), overwrite);
            }
        }
    }
}
