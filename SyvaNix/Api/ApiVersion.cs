/*
 * Names the API versions; V1 is the only one defined.
 */
namespace SyvaNix.Api
{
    public enum ApiVersion
    {
        V1
    }
}
