namespace SyvaNix.Helpers
{
    /// <summary>
    /// Actions of a ticket stage.
    /// </summary>
    public static class TicketNextState
    {
        public const int Cerrar = 3;
    }
}
