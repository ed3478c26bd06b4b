/*
 * Saves uploaded image files under wwwroot and returns their web paths. UploadFile checks the
 * extension, builds a time-stamped random name, writes the stream and returns null on any failure.
 * UploadFiles calls it once per file and gives up entirely if any single file fails.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace VisitorManagementAPI.Services
{
    public class Utilities
    {
        public static async Task<string> UploadFile(IFormFile file, string folderPath)
        {
            try
            {
                if (file == null)
                {
                    return null;
                }
                // The extension is compared in lower case, so "photo.JPG" passes as ".jpg"; any
                // other extension, or none, returns null.
                var fileExt = Path.GetExtension(file.FileName).ToLowerInvariant();
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(fileExt))
                {
                    return null;
                }
                // The random part from Path.GetRandomFileName has its own extension removed, and
                // the uploaded file's extension is added back.
                var fileName = Path.GetFileNameWithoutExtension(generateFileName()) + fileExt;
                // The path is relative, so it resolves against the process's current directory,
                // and the folder must already exist.
                var filePath = Path.Combine("wwwroot", folderPath, fileName);

                using var fileStream = new FileStream(filePath, FileMode.Create);
                await file.CopyToAsync(fileStream).ConfigureAwait(false);

                // The returned path is relative to wwwroot, so the static file middleware can
                // serve it as a URL.
                return "/" + folderPath + "/" + fileName;
            }
            catch (SystemException)
            {
                // SystemException covers I/O, access and argument errors, and each of them becomes
                // a null result.
                return null;
            }
        }

        static string generateFileName()
        {
            // A local-time prefix makes names sort by upload time, and the random suffix keeps
            // uploads in the same second apart.
            var dateOnly = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_");


            return dateOnly + Path.GetRandomFileName();
        }

        public static async Task<string[]> UploadFiles(IEnumerable<IFormFile> files, string folderPath)
        {


            if (files == null)
            {
                throw new ArgumentNullException(nameof(files));
            }

            if (folderPath == null)
            {
                throw new ArgumentNullException(nameof(folderPath));
            }

            // On the first null result the whole call returns null, but files saved before it stay
            // on disk.
            var filePaths = new string[files.Count()];
            for (int i = 0; i < files.Count(); i++)
            {
                filePaths[i] = await UploadFile(files.ElementAt(i), folderPath).ConfigureAwait(false);
                if (filePaths[i] == null)
                {
                    return null;
                }
            }

            return filePaths;
        }
    }
}
