/*
 * Imports vCard contacts into an import target, either from one stream or from .vcf files found in
 * a folder tree or given as a list. The constructor used fixes the source. Import then resets the
 * counters and, for files, first gathers every FileToImport with its size so the byte total is
 * known before it reads each file in turn. The stream and each file get their own contact import
 * queue, and ImportFromStream reads cards one after another, converts each to a contact and adds
 * it to that queue. Counters kept in fields feed throttled progress reports, while unreadable
 * files and malformed cards are logged as warnings and skipped, so the run continues.
 */
using RenriVel.Accounts;
using RenriVel.Import.Vcf.Resources;
using RenriVel.Storage.Application;
using RenriVel.VObject;
using System.Runtime.CompilerServices;
using Contact = RenriVel.Contact;

namespace RenriVel.Import.Vcf
{
    /// <summary>
    /// Class vCard import.
    /// <para>Imports vCard files.</para>
    /// </summary>
    public class VcfImport : Importer
    {
        /// <summary>
        /// Progress counters shared by Import, ImportFile, ImportFromStream and TryUpdateStatus;
        /// sizes are in bytes and drive the progress bar, and the contact counts feed the status
        /// and final messages.
        /// </summary>
        private int fileDone;

        private int fileCount;
        private long sizeDone;
        private long sizeCount;
        private int contactsDone;
        private int contactsCount;
        /// <summary>
        /// Sampling state for the speed estimate: the contact count and tick time at the previous
        /// status report, and the rate computed then.
        /// </summary>
        private int lastDone;
        private long lastTime;
        private float lastSpeed;

        private readonly string? path;
        private readonly bool includeSubfolders;
        private readonly bool preserveDirectoryStructure;

        private readonly bool importFromStream;
        private readonly Stream? importStream;

        private readonly IEnumerable<string>? files;

        /// <summary>
        /// Инициализирует класс импорта vCard из потока.
        /// </summary>
        /// <param name="stream">Поток.</param>
        public VcfImport(Stream stream)
        {
            // Only this constructor sets the flag, so Import takes the stream branch; the path and
            // file-list fields stay null.
            importFromStream = true;
            importStream = stream;
        }

        /// <summary>
        /// Инициализирует класс импорта из папки.
        /// </summary>
        /// <param name="path">Путь к папке.</param>
        /// <param name="includeSubfolders">Включить вложенные папки.</param>
        /// <param name="preserveDirectoryStructure">Сохранять структуру вложенности папок.</param>
        public VcfImport(string path, bool includeSubfolders, bool preserveDirectoryStructure)
        {
            this.path = path;
            this.includeSubfolders = includeSubfolders;
            files = null;
            this.preserveDirectoryStructure = preserveDirectoryStructure;
        }

        /// <summary>
        /// Инициализирует класс импорта из файлов.
        /// </summary>
        /// <param name="files">Список файлов.</param>
        public VcfImport(IEnumerable<string> files)
        {
            path = null;
            includeSubfolders = false;
            this.files = files;
        }

        /// <summary>
        /// Выполнить импорт.
        /// </summary>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <param name="target">Цель импорта.</param>
        /// <param name="progress">Прогресс.</param>
        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            // Reported as step 0 of 1 because no totals are known yet.
            progress.Report(0, 1, Resources.Vcf.Preparing);

            lastTime = DateTime.Now.Ticks;
            lastDone = 0;
            lastSpeed = 0;

            contactsDone = 0;
            contactsCount = 0;

            fileDone = 0;

            sizeDone = 0;

            if (importFromStream)
            {
                cancellationToken.ThrowIfCancellationRequested();

                using (ImportQueue queue = target.GetImportQueue(FolderType.Contact))
                {
                    // The byte total is the stream's length, so the stream must be able to report
                    // Length; progress is then the position in this stream out of that total, and
                    // the empty file name makes TryUpdateStatus use the stream-only message.
                    sizeCount = importStream!.Length;
                    ImportFromStream(cancellationToken, progress, importStream, queue, string.Empty);
                }
            }
            else
            {
                //Параметры добавления файлов в список.
                var fileList = new List<FileToImport>();

                //Добавление файлов из папки.
                if (path != null)
                {
                    // All files are listed before any is imported, so fileCount and sizeCount hold
                    // their totals once progress reporting starts; the empty array is the
                    // destination path, meaning no subfolder.
                    foreach (FileToImport fileToImport in GetFilesFromFolder(progress, path, string.Empty, includeSubfolders, [], preserveDirectoryStructure))
                    {
                        fileCount++;
                        sizeCount += fileToImport.Size;
                        fileList.Add(fileToImport);

                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }

                //Добавление указанных файлов.
                if (files != null)
                {
                    foreach (FileToImport fileToImport in getFilesFromFiles(progress, files, []))
                    {
                        fileCount++;
                        sizeCount += fileToImport.Size;
                        fileList.Add(fileToImport);

                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }

                //Цикл по всем файлам для добавления из импорта.
                foreach (FileToImport fileToImport in fileList)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // ImportFile catches its own operation and I/O errors, so one bad file does
                    // not end the loop, and cancellation is checked between files.
                    ImportFile(cancellationToken, target, progress, fileToImport);
                }
            }

            //Обновление состояния импорта.
            progress.Report(contactsDone, contactsCount, string.Format(Resources.Vcf.Completed, contactsDone, contactsCount));
        }

        /// <summary>
        /// Получить файлы из папки и дочерних папок.
        /// </summary>
        /// <param name="progress">Состояние.</param>
        /// <param name="folder">Папка.</param>
        /// <param name="includeSubfolders">Включить вложенные папки.</param>
        /// <param name="destinationPath">Путь назначения импорта.</param>
        /// <param name="preserveDirectoryStructure">Сохранять структуру вложенности папок.</param>
        /// <returns>Список файлов.</returns>
        private IList<FileToImport> GetFilesFromFolder(IImportProgress progress, string folder, string baseFolder, bool includeSubfolders, string[] destinationPath, bool preserveDirectoryStructure)
        {
            // Only files matching *.vcf in this folder are taken, and AddRange pulls the lazy
            // getFilesFromFiles right away, so its warnings are logged during listing.
            var fileList = new List<FileToImport>();

            try
            {
                fileList.AddRange(getFilesFromFiles(progress, Directory.EnumerateFiles(folder, "*.vcf"), destinationPath));

                if (includeSubfolders)
                {
                    // Each subfolder is walked with the same options; when structure is preserved
                    // its name is appended to a new array, e.g. ["A"] becomes ["A", "B"] for
                    // subfolder B, and otherwise every file shares the caller's destination path.
                    foreach (string subfolder in Directory.EnumerateDirectories(folder))
                    {
                        string subfolderName = Path.GetFileName(subfolder);

                        string[] newDestinationPath;

                        if (preserveDirectoryStructure)
                            newDestinationPath = destinationPath.Append(subfolderName).ToArray();
                        else
                            newDestinationPath = destinationPath;

                        fileList.AddRange(GetFilesFromFolder(progress, subfolder, $"{baseFolder}{Path.DirectorySeparatorChar}{subfolderName}",
                            includeSubfolders, newDestinationPath, preserveDirectoryStructure));
                    }
                }
            }
            catch (IOException ex)
            {
                // An IOException while listing is logged against the folder, and the files
                // gathered before it are still returned, so the caller goes on with sibling
                // folders.
                progress.LogWarning(folder, ex.Message);
            }

            return fileList;
        }

        /// <summary>
        /// Получить файлы из файлов.
        /// </summary>
        /// <param name="progress">Состояние.</param>
        /// <param name="files">Файлы.</param>
        /// <param name="destinationPath">Путь назначения импорта.</param>
        /// <returns>Сведения о файлах.</returns>
        private IEnumerable<FileToImport> getFilesFromFiles(IImportProgress progress, IEnumerable<string> files, string[] destinationPath)
        {
            // A lazy iterator: each path is checked only when the caller pulls it.
            foreach (string file in files)
            {
                //Сведения о файле.
                FileInfo? fileInfo = null;
                long fileSize = 0;

                //Попытка получить сведения о файле.
                try
                {
                    // Reading Length throws for a missing file; such a path is logged and yields
                    // nothing, so it never enters fileCount or sizeCount.
                    fileInfo = new FileInfo(file);
                    fileSize = fileInfo.Length;
                }
                catch (IOException ex)
                {
                    fileInfo = null;
                    progress.LogWarning(file, ex.Message);
                }

                if (fileInfo != null)
                    yield return new FileToImport(fileInfo.FullName, destinationPath, fileSize);
            }
        }

        /// <summary>
        /// Выполнить импорт файла.
        /// </summary>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <param name="target">Цель импорта.</param>
        /// <param name="progress">Состояние.</param>
        /// <param name="import">Файл для импорта.</param>
        private void ImportFile(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress, FileToImport import)
        {
            //Попытка импорта файла.
            try
            {
                // Each file gets its own queue for its destination path, disposed before the next
                // file starts; FileShare.Read lets other readers open the file meanwhile.
                using (ImportQueue queue = target.GetImportQueue(FolderType.Contact, import.Path))
                    using (FileStream fileStream = File.Open(import.File, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        //Размер файла.
                        long fileSize = fileStream.Length;

                        //Импорт из потока.
                        ImportFromStream(cancellationToken, progress, fileStream, queue, import.File);

                        //Обновление состояния.
                        fileDone++;
                        // fileDone and sizeDone advance only after a full read, so a failed file
                        // adds none of its bytes to the done total.
                        sizeDone += fileSize;
                    }
            }
            catch (OperationException ex)
            {
                // The error is logged against the file and the caller moves on to the next one.
                progress.LogWarning(import.File, ex.Message);
            }
            catch (IOException ex)
            {
                progress.LogWarning(import.File, ex.Message);
            }
        }

        /// <summary>
        /// Выполнить импорт из потока.
        /// </summary>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <param name="progress">Состояние.</param>
        /// <param name="stream">Поток.</param>
        /// <param name="importQueue">Цель импорта.</param>
        /// <param name="file">Файл.</param>
        private void ImportFromStream(CancellationToken cancellationToken, IImportProgress progress, Stream stream, ImportQueue importQueue, string file)
        {
            // The loop runs until the stream position reaches its length, loading one card per
            // pass; the reader is disposed when the stream is exhausted or an exception leaves the
            // loop.
            using (var cardReader = new CardReader(stream))
            {
                while (stream.Position != stream.Length)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Counted before the attempt, so a malformed card raises contactsCount but not
                    // contactsDone, and the final message shows both.
                    contactsCount++;

                    //Попытка импорта контакта.
                    try
                    {
                        //Обновление состояния.
                        TryUpdateStatus(progress, file, stream.Position);

                        //Повторение, пока есть контakты в файле.
                        var card = new Card();

                        //Загрузка карточки.
                        cardReader.LoadCard(card);

                        //Контакт для импорта.
                        var contact = new Storage.Application.Contact.ContactItem(Contact.ContactConvert.ToContact(card));

                        // The card's approximate size is passed along with the converted contact.
                        importQueue.Add(contact, card.GetApproximateSize());

                        contactsDone++;
                    }
                    catch (FormatException ex)
                    {
                        progress.LogWarning(file, ex.Message);

                        // After a malformed card, Recover is called on the reader before the loop
                        // checks the position again.
                        cardReader.Recover();
                    }
                }
            }
        }

        /// <summary>
        /// Попытка обновления состояния.
        /// </summary>
        /// <param name="progress">Состояние.</param>
        /// <param name="fileName">Имя файла.</param>
        private void TryUpdateStatus(IImportProgress progress, string fileName, long position)
        {
            // DateTime ticks are 100 ns, so 5,000,000 is half a second: at most about two reports
            // per second, and the first one comes only after half a second has passed since Import
            // started.
            if (DateTime.Now.Ticks - lastTime > 5000000)
            {
                // Contacts per second since the last report: e.g. 300 more contacts over 6,000,000
                // ticks gives 300 / 0.6 = 500.
                lastSpeed = (contactsDone - lastDone) / ((DateTime.Now.Ticks - lastTime) / 10000000F);
                lastTime = DateTime.Now.Ticks;
                lastDone = contactsDone;

                string message;

                // Stream mode always passes an empty name and shows only the contact count and
                // speed; file mode shows the file name, the number of finished files out of
                // fileCount, and the speed.
                if (importFromStream && string.IsNullOrEmpty(fileName))
                    message = string.Format(Resources.Vcf.StatusMessage2, contactsDone, lastSpeed);
                else
                    message = string.Format(Resources.Vcf.StatusMessage, [fileName, fileDone.ToString(), fileCount.ToString(), lastSpeed]);

                // Bytes done are the sizes of finished files plus the position in the current
                // stream, reported against sizeCount.
                progress.Report(sizeDone + position, sizeCount, message);
            }
        }

        /// <summary>
        /// Контейнер для импорта файла.
        /// </summary>
        private class FileToImport(string file, string[] path, long size)
        {
            /// <summary>
            /// Файл для импорта.
            /// </summary>
            public readonly string File = file;

            /// <summary>
            /// Путь для импорта.
            /// </summary>
            public readonly string[] Path = path;
            /// <summary>
            /// File length in bytes at listing time, summed into sizeCount.
            /// </summary>
            public readonly long Size = size;
        }
    }
}
