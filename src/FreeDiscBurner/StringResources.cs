/*
 * Fixed English texts for the program's messages and labels, each a read-only property that
 * returns a literal. Code in the FreeDiscBurner namespace that names StringResources gets this
 * class before the class of the same name in AlnoZa.BurnUtils; Main's designer code reads the
 * window title from it this way.
 */
namespace FreeDiscBurner
{
    /// <summary>
    /// The program's own strings.
    /// </summary>
    static class StringResources
    {
        public static string DiscBurnerAppTitle => "Disc Burner";
        public static string AddingFolder => "Adding the folder...";
        public static string CannotAddThisFolder => "This file or folder cannot be added.";
        public static string FileCanNotBeDeleted => "Files that are already on the disc cannot be removed.";
        public static string DiscContainsData => "The disc contains data.";
        public static string DiscWillBeCleaned => "It will be erased before the image is written.";
        public static string WriteAnotherMediaType => "Do you want to go on?";
        public static string EraseBeforeBurning => "Erase the disc before burning.";
        public static string NotEnoughSpaceOnDisc => "There is not enough space on the disc.";
        public static string NoFilesToBurn => "Add files or folders to burn first.";
        public static string EraseComplete => "The disc was erased.";
        public static string BurnComplete => "The disc was burned.";
        public static string Folder => "Folder";
        /// <summary>
        /// File starts in lower case while Folder starts in upper case, so check how callers use
        /// them before changing either.
        /// </summary>
        public static string File => "file";
    }

    static class Resources
    {
        internal static class Strings
        {
            /// <summary>
            /// Reached by its full nested path, Resources.Strings.ComboDefaultSpeed, as the text
            /// "Default speed".
            /// </summary>
            public static string ComboDefaultSpeed => "Default speed";
        }
    }
}
