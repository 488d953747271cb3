/*
 * Models one accent colour as a 32-bit ARGB integer with a display name and exposes it to data
 * binding as an integer, a "#AARRGGBB" string and a Color, all read from and written to the same
 * field. Save writes the name and value into the registry under a slot index, then builds
 * per-theme resource files for that slot by copying or templating existing XAML into the Windows
 * folder. Theme 0 receives the light files and theme 1 the dark ones. Remove deletes the three
 * registry values for the slot, and CompareTo sorts entries by name and then by value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.IO.IsolatedStorage;
using NativeAccess;
using NativeAccess.Configuration;
using NativeAccess.FileSystem;
using NativeAccess.Registry;

namespace AdvancedConfig
{
    public class AccentColor : INotifyPropertyChanged, IComparable<AccentColor>
    {
        #region Declarations
        /// <summary>
        /// Raw ARGB value, alpha in the top byte, so any colour with alpha 0x80 or above is stored
        /// as a negative int.
        /// </summary>
        private string colorDisplayName;
        private int colorValue;
        /// <summary>
        /// Set once by the static constructor and shared by every instance as the marker colour for
        /// entries that are not selected.
        /// </summary>
        private static string ForegroundColorCode;
        #endregion Declarations

        #region Constructors

        /// <summary>
        /// Runs on first use of the type and reads "PhoneForegroundColor" from the application
        /// resources, so Application.Current must already be available. An opaque white gives
        /// "#FFFFFFFF".
        /// </summary>
        static AccentColor()
        {
            Color phoneForegroundColor = (Color)Application.Current.Resources["PhoneForegroundColor"];
            ForegroundColorCode = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", phoneForegroundColor.A,
                phoneForegroundColor.R, phoneForegroundColor.G, phoneForegroundColor.B);
        }

        /// <summary>
        /// Each constructor that takes no index sets Index to -1, which Save treats as "no slot
        /// yet" and Remove refuses to act on.
        /// </summary>
        public AccentColor(string displayName, int value)
        {
            DisplayName = displayName;
            ColorValue = value;
            Index = -1;
            IsSelected = false;
        }

        /// <summary>
        /// The uint value is cast in the default unchecked context, so 0xFF1BA1E2 is stored as the
        /// negative int with the same bits.
        /// </summary>
        public AccentColor(string displayName, uint value)
        {
            DisplayName = displayName;
            ColorValue = (int)value;
            Index = -1;
            IsSelected = false;
        }

        public AccentColor(string displayName, uint value, int index, bool isSelected)
        {
            DisplayName = displayName;
            ColorValue = (int)value;
            Index = index;
            IsSelected = isSelected;
        }

        /// <summary>
        /// Goes through the Color setter, so the value is packed exactly as that setter describes.
        /// </summary>
        public AccentColor(string displayName, Color color)
        {
            DisplayName = displayName;
            Color = color;
            Index = -1;
            IsSelected = false;
        }
        #endregion Constructors

        #region Public Properties

        public string DisplayName
        {
            get { return colorDisplayName; }
            set
            {
                if (colorDisplayName != value)
                {
                    colorDisplayName = value;
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        public int ColorValue
        {
            get { return colorValue; }
            set
            {
                if (colorValue != value)
                {
                    colorValue = value;
                    // The change is raised under ColorCode and Color, the forms of this field that
                    // are shown. No notification names ColorValue.
                    NotifyPropertyChanged("ColorCode");
                    NotifyPropertyChanged("Color");
                }
            }
        }

        public string ColorCode
        {
            get { return string.Format("#{0:X8}", colorValue); }
            // Unlike ColorValue, this setter raises notifications even when the value does not
            // change.
            set
            {
                // Drops the leading character (the '#') and parses the rest as hex. "#FF1BA1E2"
                // parses to the same negative int as 0xFF1BA1E2, because HexNumber parsing fills
                // all 32 bits.
                colorValue = int.Parse(value.Substring(1), NumberStyles.HexNumber);
                NotifyPropertyChanged("ColorCode");
                NotifyPropertyChanged("Color");
            }
        }

        public Color Color
        {
            get
            {
                // Each shift is masked with 0xff so the sign bits of a negative value don't leak
                // into a channel. 0xFF1BA1E2 gives A=0xFF, R=0x1B, G=0xA1, B=0xE2.
                return Color.FromArgb((byte)((colorValue >> 24) & 0xff), (byte)((colorValue >> 16) & 0xff),
                    (byte)((colorValue >> 8) & 0xff), (byte)(colorValue & 0xff));
            }
            set
            {
                // Packs the channels back into the int. Alpha 0xFF shifted left by 24 sets the
                // sign bit, matching what the ColorCode setter produces.
                colorValue = (value.A << 24) | (value.R << 16) | (value.G << 8) | value.B;
                NotifyPropertyChanged("ColorCode");
                NotifyPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Registry value name and file-name slot for this accent. It raises no change
        /// notification.
        /// </summary>
        public int Index { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Derived from IsSelected alone. Neither property raises a notification, so bindings read
        /// them only once.
        /// </summary>
        public bool AllowChange { get { return !IsSelected; } }

        /// <summary>
        /// A selected entry shows its own colour code; every other entry shows the shared
        /// foreground code.
        /// </summary>
        public string SelectionColorCode { get { return IsSelected ? ColorCode : ForegroundColorCode; } }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Returns false as soon as any registry write fails or anything throws. If the host paths
        /// are empty, the theme-file step is skipped and the result is still true.
        /// </summary>
        public bool Save()
        {
            if (Index == -1)
            {
                // Picks the lowest free slot before the index is used in any registry name or file
                // name, so a new entry never overwrites an existing one.
                Index = GetNewAccentColorIndex();
            }

            string provisioning;

            try
            {
                // For this one manufacturer, the three values are written through a single
                // provisioning document; other devices use direct registry writes.
                if (DeviceInfo.Manufacturer.ToUpper() == "HTC")
                {
                    provisioning = "<wap-provisioningdoc>" +
                    "<characteristic type=\"Registry\">" +
                    "<characteristic type=\"HKLM\\ControlPanel\\Themes\\0\\Accents\">" +
                    "<parm name=\"{0}\" value=\"{1}\" datatype=\"integer\" />" +
                    "</characteristic>" +
                    "<characteristic type=\"HKLM\\ControlPanel\\Themes\\1\\Accents\">" +
                    "<parm name=\"{0}\" value=\"{1}\" datatype=\"integer\" />" +
                    "</characteristic>" +
                    "<characteristic type=\"HKLM\\ControlPanel\\Themes\\AccentsDisplayName\">" +
                    "<parm name=\"{0}\" value=\"{2}\" datatype=\"string\" />" +
                    "</characteristic>" +
                    "</characteristic>" +
                    "</wap-provisioningdoc>";

                    // Formats the slot as the value name {0}, the colour as the integer {1} and
                    // the escaped name as {2}. The name is escaped because it is placed inside an
                    // XML attribute.
                    provisioning = string.Format(provisioning, Index, ColorValue, EscapeXmlAttribute(DisplayName));

                    if (!NativeAccess.Configuration.ConfigurationManager.ProcessConfiguration(provisioning))
                    {
                        return false;
                    }
                }
                else
                {
                    // The direct path writes the display name as given, without escaping, since it
                    // is not embedded in XML. Each write returns early on failure, so later values
                    // may be left unwritten.
                    if (!Registry.SetStringValue("HKEY_LOCAL_MACHINE\\ControlPanel\\Themes\\AccentsDisplayName", Index.ToString(), DisplayName))
                    {
                        return false;
                    }

                    if (!Registry.SetIntegerValue("HKEY_LOCAL_MACHINE\\ControlPanel\\Themes\\0\\Accents", Index.ToString(), ColorValue))
                    {
                        return false;
                    }

                    if (!Registry.SetIntegerValue("HKEY_LOCAL_MACHINE\\ControlPanel\\Themes\\1\\Accents", Index.ToString(), ColorValue))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Listed once and then used to decide, for each file, whether an existing Windows copy
            // or the app's bundled template is the source.
            List<string> themeFileNames = new List<string>(FileSystem.GetFileNames(@"\Windows\", "*.xaml"));
            string hostInfoInstallFolder;
            string hostInfoIsolatedStorePath;
            Stream stream;
            string text;

            try
            {
                hostInfoInstallFolder = new HostInfo().AppInstallFolder;
                hostInfoIsolatedStorePath = new HostInfo().AppIsolatedStorePath;

                if (!string.IsNullOrEmpty(hostInfoInstallFolder) && !string.IsNullOrEmpty(hostInfoIsolatedStorePath))
                {
                    if (themeFileNames.Contains("WindowsResources_Light.xaml"))
                    {
                        // "{0:00}{1:00}" zero-pads theme and slot, so theme 0 with Index 3 becomes
                        // "\Windows\0003_System.Windows.xaml", and theme 1 with Index 3 becomes
                        // "0103_...".
                        FileSystem.CopyFile(@"\Windows\WindowsResources_Light.xaml", string.Format(@"\Windows\{0:00}{1:00}_System.Windows.xaml", 0, Index));
                    }
                    else
                    {
                        FileSystem.CopyFile(Path.Combine(hostInfoInstallFolder, @"ThemeTemplates\WindowsResources_Light.xaml"),
                            string.Format(@"\Windows\{0:00}{1:00}_System.Windows.xaml", 0, Index));
                    }

                    if (themeFileNames.Contains("WindowsResources_Dark.xaml"))
                    {
                        FileSystem.CopyFile(@"\Windows\WindowsResources_Dark.xaml", string.Format(@"\Windows\{0:00}{1:00}_System.Windows.xaml", 1, Index));
                    }
                    else
                    {
                        FileSystem.CopyFile(Path.Combine(hostInfoInstallFolder, @"ThemeTemplates\WindowsResources_Dark.xaml"),
                                            string.Format(@"\Windows\{0:00}{1:00}_System.Windows.xaml", 1, Index));
                    }

                    if (themeFileNames.Contains("ThemeResources_Light.xaml"))
                    {
                        stream = NativeAccess.FileSystem.File.Open(@"\Windows\ThemeResources_Light.xaml", NativeAccess.FileSystem.FileAccess.Read, NativeAccess.FileSystem.FileShare.Read, NativeAccess.FileSystem.CreationDisposition.OpenExisting);
                    }
                    else
                    {
                        stream = Application.GetResourceStream(new Uri("ThemeTemplates/ThemeResources_Light.xaml", UriKind.Relative)).Stream;
                    }

                    using (StreamReader sr = new StreamReader(stream))
                    {
                        text = sr.ReadToEnd();
                        // Templates hold the literal token "{PhoneAccentColor}", which is replaced
                        // by the "#AARRGGBB" code of this accent.
                        text = text.Replace("{PhoneAccentColor}", ColorCode);
                    }

                    stream.Close();

                    // The rewritten text is written to isolated storage first, because the native
                    // copy below takes its source from the isolated store path.
                    using (var isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        using (StreamWriter sw = new StreamWriter(isolatedStorage.CreateFile("ThemeResources_Light.xaml")))
                        {
                            sw.Write(text);
                        }
                    }

                    // Copies the file just written, found by the same name under the host's
                    // isolated store path, into the theme-0 resource slot.
                    FileSystem.CopyFile(Path.Combine(hostInfoIsolatedStorePath, "ThemeResources_Light.xaml"),
                        string.Format(@"\Windows\{0:00}{1:00}_ThemeResources.xaml", 0, Index));

                    if (themeFileNames.Contains("ThemeResources_Dark.xaml"))
                    {
                        stream = NativeAccess.FileSystem.File.Open(@"\Windows\ThemeResources_Dark.xaml", NativeAccess.FileSystem.FileAccess.Read, NativeAccess.FileSystem.FileShare.Read, NativeAccess.FileSystem.CreationDisposition.OpenExisting);
                    }
                    else
                    {
                        stream = Application.GetResourceStream(new Uri("ThemeTemplates/ThemeResources_Dark.xaml", UriKind.Relative)).Stream;
                    }

                    using (StreamReader sr = new StreamReader(stream))
                    {
                        text = sr.ReadToEnd();
                        text = text.Replace("{PhoneAccentColor}", ColorCode);
                    }

                    stream.Close();

                    using (var isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        using (StreamWriter sw = new StreamWriter(isolatedStorage.CreateFile("ThemeResources_Dark.xaml")))
                        {
                            sw.Write(text);
                        }
                    }

                    FileSystem.CopyFile(Path.Combine(hostInfoIsolatedStorePath, "ThemeResources_Dark.xaml"),
                        string.Format(@"\Windows\{0:00}{1:00}_ThemeResources.xaml", 1, Index));
                }
            }
            catch (Exception e)
            {
                // At this point the registry values are already written. A failure here shows the
                // full exception text and reports false without undoing them.
                MessageBox.Show(e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when there is no slot to delete, and otherwise returns the result of the
        /// provisioning call. Theme files in \Windows are left in place.
        /// </summary>
        public bool Remove()
        {
            if (Index == -1)
            {
                return false;
            }

            // Each "noparm" deletes the named value, so the same slot name is removed from both
            // Accents keys and from the display-name key.
            string provisioning = "<wap-provisioningdoc>" +
                "<characteristic type=\"Registry\">" +
                "<characteristic type=\"HKLM\\ControlPanel\\Themes\\0\\Accents\">" +
                "<noparm name=\"{0}\" />" +
                "</characteristic>" +
                "<characteristic type=\"HKLM\\ControlPanel\\Themes\\1\\Accents\">" +
                "<noparm name=\"{0}\" />" +
                "</characteristic>" +
                "<characteristic type=\"HKLM\\ControlPanel\\Themes\\AccentsDisplayName\">" +
                "<noparm name=\"{0}\" />" +
                "</characteristic>" +
                "</characteristic>" +
                "</wap-provisioningdoc>";

            provisioning = string.Format(provisioning, Index);
            return NativeAccess.Configuration.ConfigurationManager.ProcessConfiguration(provisioning);
        }

        /// <summary>
        /// Returns the smallest non-negative integer whose decimal string is not already a value
        /// name. Names "0", "1" and "3" give 2, and a missing key gives 0.
        /// </summary>
        public int GetNewAccentColorIndex()
        {
            int index = 0;

            RegistryKey accentDisplayNameKey = Registry.LocalMachine.OpenSubKey(@"ControlPanel\Themes\AccentsDisplayName");

            if (accentDisplayNameKey != null)
            {
                List<string> valueNames = new List<string>(accentDisplayNameKey.GetValueNames());
                accentDisplayNameKey.Close();

                // This is a linear probe, so gaps left by removed slots are reused before higher
                // numbers.
                while (valueNames.Contains(index.ToString()))
                {
                    index++;
                }
            }

            return index;
        }

        /// <summary>
        /// Null becomes an empty string. "&amp;" is replaced first so that the entities added by
        /// the later replacements are not escaped again: "A&amp;&lt;" becomes "A&amp;amp;&amp;lt;".
        /// </summary>
        private static string EscapeXmlAttribute(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\"", "&quot;").Replace("'", "&apos;");
        }
        #endregion Public Methods

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Members

        #region IComparable<AccentColor> Members

        public int CompareTo(AccentColor other)
        {
            // Equal names fall back to the signed value, so colours with alpha 0x80 or above sort
            // before lower-alpha ones.
            if (DisplayName == other.DisplayName)
            {
                return ColorValue.CompareTo(other.ColorValue);
            }

            // Uses string.CompareTo, which is culture-sensitive rather than ordinal.
            return DisplayName.CompareTo(other.DisplayName);
        }
        #endregion IComparable<AccentColor> Members
    }
}
