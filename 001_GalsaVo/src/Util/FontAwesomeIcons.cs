namespace FontAwesome
{
    /// <summary>
    /// Glyphs of the FontAwesome 5 Solid font that the XAML names.
    /// </summary>
    public static class FontAwesomeIcons
    {
        public const string History = "\uf1da";
    }
}
