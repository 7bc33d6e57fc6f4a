/*
 * Reads the contents found at a path and returns them as bytes.
 */
namespace SyvaNix.Services
{
    public interface IFileService
    {
        byte[] GetBytes(string path);
    }
}
