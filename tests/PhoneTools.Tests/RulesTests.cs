/*
 * Checks two rules of the program: translating error codes into messages, and mapping
 * isolated-store files to paths in the local cache. The first test needs no device. The second
 * builds a phone with nested store files and compares the relative and local paths for a top-level
 * file and a nested file.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.SmartDevice.Connectivity;
using wFormPowerTools;
using Xunit;

namespace PhoneTools.Tests
{
    public class RulesTests
    {
        [Fact]
        public void ErrorCodesGetTheirTexts()
        {
            Assert.Equal("Make sure your phone isn't pin locked (0x89740006)", errorsDictionary.GetErrorDescription("0x89740006"));
            // A code written without 0x is recognized too, and the message ends with the code in
            // the form it was given.
            Assert.Equal("Zune is either not running or not connected to the device (89731811)", errorsDictionary.GetErrorDescription("89731811"));
            // An unknown code comes back without its 0x prefix instead of with a message.
            Assert.Equal("89731899", errorsDictionary.GetErrorDescription("0x89731899"));
        }

        [Fact]
        public void StorePathsMapToTheLocalCache()
        {
            var phone = new Phone();
            Guid id = Guid.NewGuid();
            phone.Install(id, "top.txt", Path.Combine("sub", "inner", "a.txt"));
            var app = new XapFile(id);
            RemoteIsolatedStorageFile store = phone.Device.GetApplication(id).GetIsolatedStore();
            RemoteFileInfo top = store.GetDirectoryListing("").Single(f => !f.IsDirectory());
            RemoteFileInfo nested = store.GetDirectoryListing(@"sub\inner").Single();

            // Relative paths use backslashes, even for the nested file.
            Assert.Equal("top.txt", wfProgram.CalculateIsoStorePartialFolder(app, top));
            Assert.Equal(@"sub\inner\a.txt", wfProgram.CalculateIsoStorePartialFolder(app, nested));
            string local = wfProgram.CalculateLocalPathForFile(phone.Device, app, nested);
            // The local path sits under <cache>/<id>/IsolatedStorage and is compared with its
            // separators normalized.
            Assert.Equal(Path.Combine(wfProgram.DIR_XAP_CACHE, id + "/IsolatedStorage/sub/inner/a.txt"), local.Replace('\\', '/'));
        }
    }
}
