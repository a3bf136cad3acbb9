namespace DRARITEC.Audio
{
    /// <summary>
    /// One member of the Sound enum: its name and number.
    /// </summary>
    public class EnumSound
    {
        public string Key { get; set; }

        public int Value { get; set; }
    }
}
