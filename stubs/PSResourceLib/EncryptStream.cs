// Stand-in for the UI library's EncryptStream. The maker's cipher is not rebuilt: this stream passes
// the bytes of the wrapped stream through unchanged and decodes nothing; the key is ignored.
using System.IO;

namespace daldenia.PSResourceLib
{
	public class EncryptStream : Stream
	{
		readonly Stream inner_;

		public EncryptStream(Stream stream, byte[] key)
		{
			inner_ = stream;
		}

		public override bool CanRead { get { return inner_.CanRead; } }
		public override bool CanSeek { get { return inner_.CanSeek; } }
		public override bool CanWrite { get { return inner_.CanWrite; } }
		public override long Length { get { return inner_.Length; } }
		public override long Position { get { return inner_.Position; } set { inner_.Position = value; } }
		public override void Flush() { inner_.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { return inner_.Read(buffer, offset, count); }
		public override long Seek(long offset, SeekOrigin origin) { return inner_.Seek(offset, origin); }
		public override void SetLength(long value) { inner_.SetLength(value); }
		public override void Write(byte[] buffer, int offset, int count) { inner_.Write(buffer, offset, count); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner_.Dispose();
			base.Dispose(disposing);
		}
	}
}
