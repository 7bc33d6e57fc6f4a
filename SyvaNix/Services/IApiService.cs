/*
 * Supplies an API client of type T for a given Fusillade request priority.
 */
namespace SyvaNix.Services
{
    public interface IApiService<T>
	{
		T GetApi(Fusillade.Priority priority);
	}
}
