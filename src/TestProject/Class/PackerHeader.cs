/*
 * Holds a packet header: a size and a type, both ushort.
 */
namespace TestProject.Class
{
    public struct PackerHeader
    {
        public ushort wSize;  // sizeof : 2 byte
        public ushort wType;

		public void Init()
		{
			wSize = 0;
			wType = 0;
		}
    };
}
