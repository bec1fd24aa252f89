/*
 * Builds and parses binary packets that have a 4-byte header and a body held in a fixed 4096-byte
 * buffer. Put methods append values at a write cursor in the machine's byte order, and Get methods
 * consume values from a separate read cursor. A read that would run past the buffer returns 0 or
 * an empty string and leaves the cursor where it is. GetBuffer emits the header (two bytes of
 * total size, then two bytes of the type word) followed by the written body. SetData loads a
 * received body at offset 0 for reading and moves neither cursor.
 */
#region

using System;
using System.Text;

#endregion

namespace TestProject.Class
{
    internal class Packer
    {
        public const int PACKER_HEADER_SIZE = 4;

        private const int MAX_PACKET_SIZE = 4096; //4*1024
        /// <summary>
        /// Holds the type word and the size word that GetBuffer writes into the header.
        /// </summary>
        private PackerHeader _header;
        private byte[] _contents;

        /// <summary>
        /// Counts body bytes written so far, header excluded, and is also where the next Put
        /// writes.
        /// </summary>
        private int _writeOffset;

        /// <summary>
        /// Position of the next Get, independent of _writeOffset, so one instance can be filled by
        /// SetData and then read.
        /// </summary>
        private int _readOffset;

        public Packer()
        {
            _header.Init();
            _writeOffset = 0;
            _readOffset = 0;

            _contents = new byte[MAX_PACKET_SIZE];
        }

        public ushort versionID
        {
            get { return _header.wType; }
            set { _header.wType = value; }
        }

        public ushort size
        {
            get
            {
                // Recomputed on every read so it always matches the body written so far: after
                // PutWord and PutInt32, _writeOffset is 6 and size is 10.
                _header.wSize = (ushort) (_writeOffset + PACKER_HEADER_SIZE);
                return _header.wSize;
            }

            set
            {
                // Moves the write cursor to match a total packet size, so size = 10 puts the
                // cursor at 6; values below 4 would make the cursor negative.
                _writeOffset = value - PACKER_HEADER_SIZE;
                _header.wSize = value;
            }
        }

        public byte GetByte()
        {
            // Reads need at least n bytes left: at _readOffset 4094, GetDWord needs 4098 > 4096,
            // so it returns 0 and does not advance.
            if (null != _contents
                && _contents.Length >= _readOffset + 1)
            {
                return _contents[_readOffset++];
            }
            return 0;
        }

        public ushort GetWord()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 2)
            {
                ushort result = BitConverter.ToUInt16(_contents, _readOffset);
                _readOffset += 2;
                return result;
            }
            return 0;
        }

        public uint GetDWord()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 4)
            {
                uint result = BitConverter.ToUInt32(_contents, _readOffset);
                _readOffset += 4;
                return result;
            }
            return 0;
        }

        public sbyte GetInt8()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 1)
            {
                var result = (sbyte) BitConverter.ToChar(_contents, _readOffset);
                _readOffset++;
                return result;
            }
            return 0;
        }

        public short GetInt16()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 2)
            {
                short result = BitConverter.ToInt16(_contents, _readOffset);
                _readOffset += 2;
                return result;
            }
            return 0;
        }

        public int GetInt32()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 4)
            {
                var result = BitConverter.ToInt32(_contents, _readOffset);
                _readOffset += 4;
                return result;
            }
            return 0;
        }

        public float GetFloat()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 4)
            {
                float result = BitConverter.ToSingle(_contents, _readOffset);
                _readOffset += 4;
                return result;
            }
            return 0f;
        }


        public ulong GetUINT64()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 8)
            {
                ulong result = BitConverter.ToUInt64(_contents, _readOffset);

                _readOffset += 8;
                return result;
            }
            return 0;
        }

        public Int64 GetInt64()
        {
            if (null != _contents
                && _contents.Length >= _readOffset + 8)
            {
                Int64 result = BitConverter.ToInt64(_contents, _readOffset);
                _readOffset += 8;
                return result;
            }
            return 0;
        }

        public string GetString()
        {
            string result = string.Empty;
            if (null != _contents)
            {
                var begin = _readOffset;
                var size = 0;
                // Scans up to the zero terminator; with no terminator it stops at the buffer end
                // and returns everything from begin.
                while (_readOffset < _contents.Length && _contents[_readOffset] != 0)
                {
                    _readOffset++;
                    size ++;
                }
                // Skips the terminator so the next Get starts after it, which is only possible
                // when the scan stopped on a zero.
                if (_readOffset < _contents.Length)
                {
                    _readOffset++;
                }
                // Decodes with code page 949, the same encoding PutString writes.
                result = Encoding.GetEncoding(949).GetString(_contents, begin, size);
            }
            return result;
        }

        public int GetWriteOffset()
        {
            return _writeOffset;
        }

        public void PutByte(byte data)
        {
            // The body has no capacity check here, so callers must keep the body within 4096 bytes
            // or the write throws.
            _contents[_writeOffset++] = data;
        }

        public void PutWord(ushort data)
        {
            var writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData.Length);
            _writeOffset += 2;
        }
        /// <summary>
        /// Overwrites a word that has already been written, such as a placeholder count. It is
        /// ignored unless all of it lies inside the written data: with _writeOffset 6, offset 4 is
        /// accepted and offset 5 is not.
        /// </summary>
        public void ReputWord(ushort data, int writeOffset)
        {
            if (writeOffset + 2 > _writeOffset)
                return;
            byte[] writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, writeOffset, writeData.Length);
        }

        public void PutInt32(int data)
        {
            byte[] writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData .Length);
            _writeOffset += 4;
        }

        public void PutInt64(Int64 data)
        {
            byte[] writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData .Length);
            _writeOffset += 8;
        }

        public void PutDWord(uint data)
        {
            var writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData .Length);
            _writeOffset += 4;
        }

        public void PutFloat(float data)
        {
            var writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData .Length);
            _writeOffset += 4;
        }

        public void PutUINT64(ulong data)
        {
            var writeData = BitConverter.GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData .Length);
            _writeOffset += 8;
        }

        public void PutString(string data)
        {
            var writeData = Encoding.GetEncoding(949).GetBytes(data);
            Array.Copy(writeData, 0, _contents, _writeOffset, writeData .Length);
            // Writes a zero terminator after the encoded bytes, so "ab" takes 3 bytes and
            // GetString can find where it ends.
            _contents[_writeOffset + writeData.Length] = 0;

            _writeOffset += writeData.Length + 1;
        }

        public byte[] GetBuffer()
        {
            var buffer = new byte[_writeOffset + PACKER_HEADER_SIZE];


            // Reading size also refreshes _header.wSize from _writeOffset before it is serialized
            // into bytes 0–1.
            var writedata = BitConverter.GetBytes(size);
            Array.Copy(writedata, 0, buffer, 0, 2);
            writedata = BitConverter.GetBytes(_header.wType);
            Array.Copy(writedata, 0, buffer, 2, 2);
            // The body follows the 4-byte header, so the output length is _writeOffset + 4.
            Array.Copy(_contents, 0, buffer, PACKER_HEADER_SIZE, _writeOffset);

            return buffer;
        }

        public void SetData(byte[] data, int startIndex, int size) //size is byte
        {
            // Accepts at most 4091 bytes, and any larger size is silently ignored. _readOffset is
            // not reset, so reading starts wherever the cursor already stands, which is 0 on a new
            // Packer.
            if (size >= MAX_PACKET_SIZE - PACKER_HEADER_SIZE)
                return;

            Array.Copy(data, startIndex, _contents, 0, size);
        }
    }

}
