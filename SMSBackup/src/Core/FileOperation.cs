using System;
using System.Threading;

namespace SMSBackup.Core
{
    public enum FileOperationType
    {
        Copy
    }

    /// <summary>
    /// A file operation on native device paths, done through NativeAccess (the same library the
    /// advanced-config app copies with), so it reaches the phone's own stores.
    /// </summary>
    public class FileOperation
    {
        private readonly string pathOrigin;

        private readonly string pathDestination;

        private readonly FileOperationType type;

        public FileOperation(string pathOrigin, string pathDestination, FileOperationType type)
        {
            this.pathOrigin = pathOrigin;
            this.pathDestination = pathDestination;
            this.type = type;
        }

        /// <summary>
        /// Runs the operation on its own thread and waits for it; false with that thread's
        /// exception when it failed.
        /// </summary>
        public bool TryExecute(out Exception threadEx)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    Execute();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.Start();
            thread.Join();

            threadEx = error;
            return error == null;
        }

        private void Execute()
        {
            switch (type)
            {
                case FileOperationType.Copy:
                    NativeAccess.FileSystem.FileSystem.CopyFile(pathOrigin, pathDestination);
                    break;
            }
        }
    }
}
