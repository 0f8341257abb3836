/*
 * ISerializer backed by Newtonsoft.Json and shared through one Instance; RemoteRepository falls
 * back to it when no serializer is given.
 */
using Newtonsoft.Json;

namespace NetWork.Infrastructure
{
    public class SerializerJson : ISerializer
    {
        public static readonly SerializerJson Instance = new SerializerJson( );

        SerializerJson( )
        {
        }
        /// <summary>
        /// readableOutput switches to indented JSON; otherwise the output has no whitespace between
        /// tokens.
        /// </summary>
        public string Serialize<T>(T obj, bool readableOutput=false) where T : class, new()
        {
            return JsonConvert.SerializeObject( obj, readableOutput ? Formatting.Indented : Formatting.None );
        }

        public T Deserialize<T>(string json) where T : class, new()
        {
            return JsonConvert.DeserializeObject<T>( json );
        }
    }
}
