// Stand-in for the phone connection library, which needs a real phone and is served by no registry.
// Only the members the program calls. A folder plays the phones: each subfolder of
// SMARTDEVICE_ROOT (default: LocalApplicationData/phone) is one device and holds its file system.
// Installed apps are Applications\Install\<product id>, their isolated stores
// Applications\Data\<product id>\Data\IsolatedStore; a file "running" in the install folder marks a
// running app, and a file "locked" in the device folder makes Connect fail as a locked phone does.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Microsoft.SmartDevice.Connectivity
{
    public class DeviceNotConnectedException : Exception
    {
        public DeviceNotConnectedException() : base("The device is not connected") { }
    }

    public class DatastoreManager
    {
        public DatastoreManager(int lcid) { }

        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("SMARTDEVICE_ROOT");
                return string.IsNullOrEmpty(root) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "phone") : root;
            }
        }

        public Collection<Platform> GetPlatforms()
        {
            // Always returns a single fixed platform, whereas the library returns the platforms
            // registered on the development machine.
            return new Collection<Platform> { new Platform() };
        }
    }

    public class Platform
    {
        /// <summary>
        /// A fixed name, unlike the library, which reports the installed platform's name.
        /// </summary>
        public string Name { get { return "Windows Phone 7"; } }

        public Collection<Device> GetDevices()
        {
            var devices = new Collection<Device>();
            if (Directory.Exists(DatastoreManager.Root))
                foreach (string dir in Directory.GetDirectories(DatastoreManager.Root).OrderBy(d => d))
                    devices.Add(new Device(dir));
            return devices;
        }
    }

    public class Device
    {
        readonly string _root;
        bool _connected;

        internal Device(string root)
        {
            _root = root;
        }

        public string Name { get { return Path.GetFileName(_root); } }

        public override string ToString() { return Name; }

        public void Connect()
        {
            if (!Directory.Exists(_root))
                throw new DeviceNotConnectedException();
            if (File.Exists(Path.Combine(_root, "locked")))
                throw new Exception("0x89731812");
            _connected = true;
        }

        public bool IsConnected()
        {
            return _connected && Directory.Exists(_root);
        }

        public void Disconnect()
        {
            // Only clears the flag here; the library also closes its link to the phone or
            // emulator.
            _connected = false;
        }

        internal string Map(string devicePath)
        {
            if (!IsConnected())
                throw new DeviceNotConnectedException();
            return Path.Combine(_root, devicePath.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar));
        }

        public Collection<RemoteApplication> GetInstalledApplications()
        {
            var apps = new Collection<RemoteApplication>();
            string dir = Map(@"\Applications\Install");
            if (Directory.Exists(dir))
            {
                foreach (string app in Directory.GetDirectories(dir).OrderBy(d => d))
                {
                    Guid id;
                    if (Guid.TryParse(Path.GetFileName(app), out id))
                        apps.Add(new RemoteApplication(this, id));
                }
            }
            return apps;
        }

        public RemoteApplication GetApplication(Guid productId)
        {
            var app = new RemoteApplication(this, productId);
            app.Installed();
            return app;
        }

        public bool IsApplicationInstalled(Guid productId)
        {
            return Directory.Exists(new RemoteApplication(this, productId).InstallFolder);
        }

        /// <summary>
        /// Installing over an installed app fails, as on a phone; a new install starts with an
        /// empty store.
        /// </summary>
        public RemoteApplication InstallApplication(Guid productId, Guid instanceId, string genre, string iconPath, string xapPackage)
        {
            // instanceId and iconPath are ignored in this stub, unlike the library, which passes
            // them to the phone when installing.
            var app = new RemoteApplication(this, productId);
            if (!File.Exists(xapPackage))
                throw new FileNotFoundException(xapPackage);
            if (IsApplicationInstalled(productId))
                throw new IOException("Application " + productId + " is already installed");
            app.UpdateApplication(genre, iconPath, xapPackage);
            Directory.CreateDirectory(app.StoreFolder);
            return app;
        }

        public FileDeployer GetFileDeployer()
        {
            Map("");
            return new FileDeployer(this);
        }
    }

    public class RemoteApplication
    {
        readonly Device _device;

        internal RemoteApplication(Device device, Guid productId)
        {
            _device = device;
            ProductID = productId;
        }

        public Guid ProductID { get; private set; }

        internal string InstallFolder { get { return _device.Map(@"\Applications\Install\" + ProductID); } }
        internal string StoreFolder { get { return _device.Map(@"\Applications\Data\" + ProductID + @"\Data\IsolatedStore"); } }

        internal string Installed()
        {
            string folder = InstallFolder;
            if (!Directory.Exists(folder))
                throw new FileNotFoundException("Application " + ProductID + " is not installed");
            return folder;
        }

        public bool IsRunning()
        {
            return File.Exists(Path.Combine(Installed(), "running"));
        }

        public void Launch()
        {
            // Only writes the "running" marker and starts nothing, unlike the library, which
            // starts the app on the phone.
            File.WriteAllText(Path.Combine(Installed(), "running"), DateTime.Now.ToString("o"));
        }

        public void TerminateRunningInstances()
        {
            // Only deletes the marker; the library stops the app's running instances on the phone.
            File.Delete(Path.Combine(Installed(), "running"));
        }

        public void UpdateApplication(string genre, string iconPath, string xapPackage)
        {
            string folder = Path.Combine(InstallFolder, "Install");
            Directory.CreateDirectory(folder);
            // Only copies the package into the folder; iconPath is ignored, whereas the library
            // updates the app on the phone.
            File.Copy(xapPackage, Path.Combine(folder, "Application.xap"), true);
            File.WriteAllText(Path.Combine(folder, "genre"), genre ?? "");
        }

        public void Uninstall()
        {
            Directory.Delete(Installed(), true);
            string data = _device.Map(@"\Applications\Data\" + ProductID);
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }

        public RemoteIsolatedStorageFile GetIsolatedStore()
        {
            Installed();
            return new RemoteIsolatedStorageFile(_device, @"\Applications\Data\" + ProductID + @"\Data\IsolatedStore");
        }
    }

    /// <summary>
    /// Paths are relative to the store root, with backslashes; a full device path inside the
    /// store is taken as it is.
    /// </summary>
    public class RemoteIsolatedStorageFile
    {
        readonly Device _device;
        readonly string _devicePath;

        internal RemoteIsolatedStorageFile(Device device, string devicePath)
        {
            _device = device;
            _devicePath = devicePath;
        }

        string DevicePath(string path)
        {
            path = path.Trim('\\');
            if (("\\" + path + "\\").StartsWith(_devicePath + "\\", StringComparison.OrdinalIgnoreCase))
                return "\\" + path;
            return path == "" ? _devicePath : _devicePath + "\\" + path;
        }

        public List<RemoteFileInfo> GetDirectoryListing(string path)
        {
            string dir = _device.Map(DevicePath(path));
            var list = new List<RemoteFileInfo>();
            foreach (string entry in Directory.GetFileSystemEntries(dir).OrderBy(e => e))
                list.Add(new RemoteFileInfo(DevicePath(path) + "\\" + Path.GetFileName(entry), entry));
            return list;
        }

        public void ReceiveFile(string path, string localPath)
        {
            File.Copy(_device.Map(DevicePath(path)), localPath, true);
        }

        public void SendFile(string localPath, string path)
        {
            string target = _device.Map(DevicePath(path));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(localPath, target, true);
        }

        public void DeleteFile(string path)
        {
            string target = _device.Map(DevicePath(path));
            if (!File.Exists(target))
                throw new FileNotFoundException(path);
            File.Delete(target);
        }

        public void DeleteDirectory(string path)
        {
            Directory.Delete(_device.Map(DevicePath(path)), true);
        }
    }

    public class RemoteFileInfo
    {
        readonly string _localPath;

        internal RemoteFileInfo(string name, string localPath)
        {
            Name = name;
            _localPath = localPath;
        }

        /// <summary>
        /// The full device path, such as \Applications\Data\guid\Data\IsolatedStore\a.txt.
        /// </summary>
        public string Name { get; private set; }

        public bool IsDirectory()
        {
            return Directory.Exists(_localPath);
        }

        public long Length { get { return IsDirectory() ? 0 : new FileInfo(_localPath).Length; } }

        public DateTime LastWriteTime { get { return File.GetLastWriteTime(_localPath); } }
    }

    public class FileDeployer
    {
        readonly Device _device;

        internal FileDeployer(Device device)
        {
            _device = device;
        }

        public void ReceiveFile(string sourceDeviceFile, string destinationFile, bool overwrite)
        {
            File.Copy(_device.Map(sourceDeviceFile), destinationFile, overwrite);
        }

        public void SendFile(string sourceFile, string destinationDeviceFile, bool overwrite, bool createDirectory)
        {
            string target = _device.Map(destinationDeviceFile);
            if (createDirectory)
                Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(sourceFile, target, overwrite);
        }
    }
}
