/*
 * Wraps the server's file operations for callers: each method hands a lambda to UseService, which
 * opens a fresh channel for that single call, so no connection state is kept between calls. Info
 * and list requests come back as strings, and CalviniaFileConvert.ToList turns them into
 * CalviniaFileInfo entries. The numbered upload and download variants work on a caller-owned
 * CalviniaFileInfo: they write the service's answer into that same object and return it.
 */
using Calvinia.Contracts.DataProvider;
using Calvinia.Contracts.Public;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvinia.Contracts.Class
{
    public partial class CalviniaDataLink
    {
        /// <summary>
        /// マニフェストファイル 取得処理
        /// </summary>
        /// <param name="fileName">マニフェストファイルのサーバに存在するフルパス</param>
        /// <returns>マニフェストファイル情報</returns>
        public CalviniaFileInfo FileGetInfo(string fileName)
        {
            try
            {
                // The explicit string type argument selects the result-returning UseService
                // overload; the service answers with text, not objects.
                var rst = UseService<string>((IService t) => t.FileGetInfo(fileName));
                if (rst != null)
                {
                    // Only the first converted entry is returned; if the text converts to no
                    // entries, the indexer throws instead of returning null.
                    return CalviniaFileConvert.ToList(rst)[0];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// ファイル アップロード
        /// </summary>
        /// <param name="fileName">出力先ファイル フルパスファイル名</param>
        /// <param name="fileByte">アップロード ファイルのバイナリー</param>
        public void FileUpLoad(string fileName, byte[] fileByte)
        {
            try
            {
                UseService((IService t) => t.FileUpLoad(fileName, fileByte));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ファイル アップロード
        /// </summary>
        /// <param name="file">アップロード ファイル情報</param>
        public CalviniaFileInfo FileUpLoad2(CalviniaFileInfo file)
        {
            try
            {
                // The offset the service returns replaces file.Offset on the caller's object, so
                // the returned object carries that offset into any following call.
                file.Offset = UseService((IService t) => t.FileUpLoad2(file.Name, file.Data, file.Length, file.Offset));
                return file;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ファイル ダウンロード
        /// </summary>
        /// <param name="fileName">ダウンロードするファイル フルパスファイル名</param>
        /// <returns>ダウンロード ファイルのバイナリー</returns>
        public byte[] FileDownLoad(string fileName)
        {
            try
            {
                return UseService((IService t) => t.FileDownLoad(fileName));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// ファイル ダウンロード
        /// </summary>
        /// <param name="file">ダウンロードするファイル情報</param>
        /// <returns>ダウンロード ファイル情報</returns>
        public CalviniaFileInfo FileDownLoad2(CalviniaFileInfo file)
        {
            try
            {
                // Data is replaced with the bytes read from file.Offset; Offset itself is left
                // unchanged here, so the caller has to move it.
                file.Data = UseService((IService t) => t.FileDownLoad2(file.Name, file.Offset));

                return file;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<CalviniaFileInfo> FileGetList()
        {
            try
            {
                // A null answer from the service gives null rather than an empty list.
                var rst = UseService((IService t) => t.FileGetList());
                if (rst != null)
                {
                    return CalviniaFileConvert.ToList(rst);
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }

        }


    }
}
