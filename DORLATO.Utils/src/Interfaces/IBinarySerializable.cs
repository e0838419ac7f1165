/*
 * Lets a type write and read its own state as binary.
 */
using System.IO;

namespace DORLATO.Utils.Interfaces
{
    public interface IBinarySerializable
    {
        void Serialize(BinaryWriter writer);

        void Deserialize(BinaryReader reader);

    }
}
