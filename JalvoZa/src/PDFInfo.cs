namespace JalvoZa
{
    /// <summary>
    /// One row of the file list: a pdf file at the root of the app's storage.
    /// </summary>
    public class PDFInfo
    {
        public string FileName { get; set; }
    }
}
