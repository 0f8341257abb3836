/*
 * Converts instances of classes with parameterless constructors to strings and back.
 */
namespace NetWork.Infrastructure
{
    public interface ISerializer
    {
        string Serialize<T>(T obj, bool readableOutput = false) where T : class, new();

        T Deserialize<T>(string json) where T : class, new();
    }
}
