/*
 * Network serializers for Stats and Coord2. Each int field is written as a packed uint32, so small
 * values take fewer bytes, and the fields are read back in the same order.
 */
using UnityEngine;
using UnityEngine.Networking;
    
namespace Unity
{
    public class GeneratedNetworkCode
    {
        public static void _WriteStats_None(NetworkWriter writer, Stats value)
        {
            // This write order must match the read order in _ReadStats_None, field for field.
            writer.WritePackedUInt32((uint)value.ActionPoints);
            writer.WritePackedUInt32((uint)value.MaxActionPoints);
            writer.WritePackedUInt32((uint)value.MovementPoints);
            writer.WritePackedUInt32((uint)value.MaxMovementPoints);
            writer.WritePackedUInt32((uint)value.Health);
            writer.WritePackedUInt32((uint)value.MaxHealth);
            writer.WritePackedUInt32((uint)value.Mana);
            writer.WritePackedUInt32((uint)value.MaxMana);
        }
        
        public static void _WriteCoord2_None(NetworkWriter writer, Coord2 value)
        {
            // Negative ints survive the round trip: -1 is written as 4294967295, and the reader's
            // int cast turns it back into -1.
            writer.WritePackedUInt32((uint)value.x);
            writer.WritePackedUInt32((uint)value.y);
        }

        public static Stats _ReadStats_None(NetworkReader reader)
        {
            // Object initializers run in source order, so the reads take the fields in the order
            // they were written.
            return new Stats() {ActionPoints=(int) reader.ReadPackedUInt32() , MaxActionPoints=(int) reader.ReadPackedUInt32() , MovementPoints=(int) reader.ReadPackedUInt32() , MaxMovementPoints=(int) reader.ReadPackedUInt32() , Health=(int) reader.ReadPackedUInt32() , MaxHealth=(int) reader.ReadPackedUInt32() , Mana=(int) reader.ReadPackedUInt32() , MaxMana=(int) reader.ReadPackedUInt32()   };
        }
        
        public static Coord2 _ReadCoord2_None(NetworkReader reader)
        {
            return new Coord2() {x=(int) reader.ReadPackedUInt32(), y=(int) reader.ReadPackedUInt32()};
        }
    }
}
