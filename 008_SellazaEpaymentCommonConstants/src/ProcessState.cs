namespace Sellaza.Epayment.Common.Constants
{
    public enum ProcessState
    {
        /// <summary>
        /// Prozessaufträge, die einmal oder wiederholt ausgeführt werden sollen.
        /// </summary>
        ToDo,

        /// <summary>
        /// Prozessaufträge, die gerade in Bearbeitung sind.
        /// </summary>
        Working,

        /// <summary>
        /// Prozessaufträge, die erfolgreich bearbeitet wurden aber nicht mehr ausgeführt werden sollen.
        /// </summary>
        Succeeded,

        /// <summary>
        /// Prozessaufträge deren Ausführung fehlgeschlagen ist, aber zur Wiederausführung zu belassen.
        /// </summary>
        Failed,

        /// <summary>
        /// Prozessaufträge, die nicht ausgeführt werden sollen.
        /// </summary>
        Inactive
    }
}
