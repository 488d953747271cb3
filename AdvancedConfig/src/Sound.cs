namespace AdvancedConfig
{
    public class Sound
    {
        public Sound(string name, string fileName)
        {
            Name = name;
            FileName = fileName;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The exact string the registry holds for an event's sound: "*none*", "*vibrate*" or a
        /// device path such as "\Windows\Alarm1.wma".
        /// </summary>
        public string FileName { get; private set; }
    }
}
