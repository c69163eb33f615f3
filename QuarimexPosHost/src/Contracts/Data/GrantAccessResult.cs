/*
 * Access-grant result body. Its values come only from the constructor, while the private setters
 * still let the data contract serializer fill them.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class GrantAccessResult
    {
        public GrantAccessResult(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        [DataMember(Name = "success")]
        public bool Success { get; private set; }

        [DataMember(Name = "message")]
        public string Message { get; private set; }
    }
}
