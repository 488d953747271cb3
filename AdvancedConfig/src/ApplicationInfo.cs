/*
 * Holds an app's product ID and name, plus paths to its current and default icon and tile images,
 * and orders instances by name.
 */
using System;

namespace AdvancedConfig
{
    public class ApplicationInfo : IComparable<ApplicationInfo>
    {
        public ApplicationInfo(Guid productID, string name, string iconPath, string tilePath, string defaultIcon, string defaultTile)
        {
            this.ProductID = productID;
            this.Name = name;
            this.Icon = iconPath;
            this.Tile = tilePath;
            this.DefaultIcon = defaultIcon;
            this.DefaultTile = defaultTile;
        }

        public Guid ProductID { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string Tile { get; set; }

        public string DefaultIcon { get; set; }

        public string DefaultTile { get; set; }

        /// <summary>
        /// Uses culture-sensitive String.CompareTo on Name, so sorting a list of these orders the
        /// apps alphabetically.
        /// </summary>
        public int CompareTo(ApplicationInfo other)
        {
            return this.Name.CompareTo(other.Name);
        }
    }
}
