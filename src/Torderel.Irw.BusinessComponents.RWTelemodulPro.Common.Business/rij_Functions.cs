/*
 * Byte-order helpers for 32-bit words: the rotations build SWAP, which reverses byte order, and
 * GETU32 and PUTU32 use it to read and write words as big-endian bytes in an array.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    internal static class rij_Functions
    {
        public static uint RotateLeft(this uint value, int count)
        {
            uint val = value;
            return (val << count) | (val >> (32 - count));
        }

        public static uint RotateRight(this uint value, int count)
        {
            return (value >> count) | (value << (32 - count));
        }

        public static uint SWAP(uint x)
        {
            // Reverses the four bytes: 0x11223344 becomes 0x44332211.
            return (((x).RotateLeft(8) & 0x00ff00ff) | ((x).RotateRight(8) & 0xff00ff00));
        }

        public static uint GETU32(uint p)
        {
            return SWAP(p);
        }

        public static uint GETU32(byte[] p, int offset)
        {
            // The bytes are assembled little-endian and then swapped, so p[offset] ends up as the
            // top byte.
            uint val = (uint)(p[offset + 0] + (p[offset + 1] << 8) + (p[offset + 2] << 16) + (p[offset + 3] << 24));
            return SWAP(val);
        }

        public static uint PUTU32(ref byte[] ct, int offset, uint st)
        {
            // Writing the swapped value low byte first stores st big-endian; the return value is
            // the swapped word, not st.
            uint tmp = SWAP(st);
            ct[3 + offset] = (byte)(tmp >> 24);
            ct[2 + offset] = (byte)(tmp >> 16);
            ct[1 + offset] = (byte)(tmp >> 8);
            ct[0 + offset] = (byte)(tmp);
            return tmp;
        }

    }//rij_Functions

}//namespace
