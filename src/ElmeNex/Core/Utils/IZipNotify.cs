/*
 * Unzip listener that receives a result flag with the output path, plus progress counters for
 * files and for bytes within the current file.
 */
namespace ElmeNex.Core.Utils
{
	public interface IZipNotify
	{
		void UnZipReady(bool result, string outPath);

		void UnZipProgress(long currentFile, long totalFiles, long currentFilePos, long totalFileSize);
	}
}
