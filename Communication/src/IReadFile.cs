	/*
	 * Contract for readers that find a file header on a serial stream, answer with a command, then
	 * copy the file bytes while reporting progress and the end.
	 */
	using System;

using System.IO;

namespace Communication
{
    interface IReadFile : IDisposable//文件讀取接口
    {
        bool FindHeader(Stream stream);

        byte[] GetCommand();

        int GetFileLength();

        /// <summary>
        /// 已讀取的字節數
        /// </summary>
        /// <returns></returns>
        long GetReadCount();

        void ReadFileData(Stream stream);

        ///<summary>
        ///文件是否到結尾了
        ///</summary>
        ///<returns></returns>
        bool IsEnd();
    }
}
