namespace RenraRix.Multilang
{
    /// <summary>
    /// Lets an element be marked as included in or excluded from translation.
    /// </summary>
    interface ITranslatable
    {
        bool Translatable { get; set; }
    }
}
