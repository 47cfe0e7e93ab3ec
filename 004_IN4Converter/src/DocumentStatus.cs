namespace IN4Converter
{
    /// <summary>
    /// Тип перечисления представляет собой статусы документа программы
    /// Преобразователь ГО INTERLIS 4-ХМL.
    /// </summary>
    public enum DocumentStatus
    {
        /// <summary>
        /// Документ не обладает статусом.
        /// </summary>
        None = 0,
        /// <summary>
        /// Документ новый.
        /// </summary>
        New = 1,    // Документ новый.
        /// <summary>
        /// Документ открыт.
        /// </summary>
        Opened = 2,     // Документ открыт.
        /// <summary>
        /// Документ преобразован.
        /// </summary>
        Converted = 4,  // Документ преобразован.
        /// <summary>
        /// Документ отредактирован.
        /// </summary>
        Edited = 8,     // Документ отредактирован.
        /// <summary>
        /// Документ сохранен.
        /// </summary>
        Saved = 16,     // Документ сохранен.
    }
}
