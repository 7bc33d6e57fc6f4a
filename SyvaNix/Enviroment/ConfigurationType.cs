/*
 * Names the three configurations the environment can run in: Production, Development and Test.
 */
namespace SyvaNix.Enviroment
{
    public enum ConfigurationType
    {
        Production,
        Development,
        Test
    }
}
