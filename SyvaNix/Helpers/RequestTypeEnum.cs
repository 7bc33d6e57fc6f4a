/*
 * Request kinds with explicit values 1 and 2, so the default value 0 names neither member.
 */
namespace SyvaNix.Helpers
{
    public enum RequestTypeEnum
    {
        Office = 1,
        Courier = 2
    }
}
