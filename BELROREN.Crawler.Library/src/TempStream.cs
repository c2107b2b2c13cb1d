using System.IO;

namespace BELROREN.Crawler.Library
{
	/// <summary>
	/// A readable, writable and seekable stream for a response body: it is kept in memory up to
	/// Threshold bytes and moved to a temporary file, deleted when the stream closes, past that.
	/// </summary>
	public class TempStream : Stream
	{
		public static int Threshold = 4 * 1024 * 1024;

		private Stream _stream = new MemoryStream();

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (_stream is MemoryStream && _stream.Position + count > Threshold)
			{
				var file = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
				var position = _stream.Position;
				_stream.Position = 0;
				_stream.CopyTo(file);
				file.Position = position;
				_stream.Dispose();
				_stream = file;
			}
			_stream.Write(buffer, offset, count);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return _stream.Read(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return _stream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			_stream.SetLength(value);
		}

		public override void Flush()
		{
			_stream.Flush();
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return true; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { return _stream.Length; } }

		public override long Position
		{
			get { return _stream.Position; }
			set { _stream.Position = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_stream.Dispose();
			base.Dispose(disposing);
		}
	}
}
