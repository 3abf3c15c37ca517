/*
 * Reads a delimited text file of contacts and turns each row into a ContactItem that is queued
 * into an import target. LoadCsvFile opens the file and settles the character encoding. When
 * asked, it also settles the delimiter. It then parses at most MAX_RECORDS rows into memory with
 * readRecord, and past that limit it only counts the remaining lines. Import calls LoadCsvFile if
 * no file is loaded yet and converts the in-memory rows with createContactFromRecord. For a file
 * cut at the limit, Import then reopens the file, skips the first MAX_RECORDS lines and streams
 * the rest. Encoding, delimiter and the loaded file are kept in fields, so the second pass reads
 * the file the same way as the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Import.Csv.Resources;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Import.Csv
{
    /// <summary>
    /// An importer for CSV-files.
    /// </summary>
    public class CsvImport : Importer
    {
        /// <summary>
        /// CsvFile object that represents the file that will be imported.
        /// </summary>
        private CsvFile file;
        /// <summary>
        /// The file path to the file that encloses the contacts that will be imported.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Field separator used by readRecord. The auto-detect constructor starts it at a comma,
        /// and getDelimiterChar may replace it with a semicolon.
        /// </summary>
        private char delimiterChar;
        /// <summary>
        /// When true, LoadCsvFile and the second pass of Import sample the file to choose
        /// delimiterChar instead of keeping the one given to the constructor.
        /// </summary>
        private bool autoDetectDelimiter;
        private Encoding encoding;
        /// <summary>
        /// Null until the caller sets it or getEncoding detects it. Setting it before LoadCsvFile
        /// skips detection. Once detected, the value stays in the field and is reused when Import
        /// reopens the file.
        /// </summary>
        public Encoding Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }
        /// <summary>
        /// Created on the first free-form address column, then reused for every later address
        /// column and every later record. Each use calls UpdateData before GetAddress.
        /// </summary>
        private ContactAddressParser contactAddressParser;
        /// <summary>
        /// Set whenever getDelimiterChar runs. Only the reopen in Import consults it; LoadCsvFile
        /// samples again every time it is called.
        /// </summary>
        private bool delimiterCharDetected = false; // this variable is used to check whether the delimiter char should be detected or not. If the delimiter char is detected, no need to detect again.
        /// <summary>
        /// Creates a new CsvImport object with the given file path and delimiter auto detect setting.
        /// </summary>
        /// <param name="filePath">The file path to the file that contains contacts.</param>
        /// <param name="autoDetectDelimiter">Bool value indicating whether the delimiter character should be automatically detected from the file.</param>
        public CsvImport(string filePath, bool autoDetectDelimiter)
            : this(filePath, ',', autoDetectDelimiter)
        {

        }
        /// <summary>
        /// Creates a new CsvImport object with the given file path and delimiter character setting.
        /// </summary>
        /// <param name="filePath">The file path to the file that contains contacts.</param>
        /// <param name="delimiterChar">The character that will be used to split different fields in the file.</param>
        public CsvImport(string filePath, char delimiterChar)
            : this(filePath, delimiterChar, false)
        {

        }
        /// <summary>
        /// Both public constructors funnel here. Nothing is read from disk until LoadCsvFile or
        /// Import runs, and with autoDetect false the given delimiter is used as is.
        /// </summary>
        private CsvImport(string filePath, char delimiterChar, bool autoDetect)
        {
            this.autoDetectDelimiter = autoDetect;
            this.delimiterChar = delimiterChar;
            this.filePath = filePath;
        }
        /// <summary>
        /// Reads the records of the file to CsvFile object.
        /// </summary>
        /// <returns></returns>
        public CsvFile LoadCsvFile()
        {
            // Holds parsed rows, each a list of field strings, up to MAX_RECORDS of them.
            List<List<string>> records = new List<List<string>>();
            StreamReader reader = null;

            try
            {
                // Fixes #3994: If the file is already open for writing, this will fail. FileShare.ReadWrite fixes it.
                FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Detection works on the raw stream before the StreamReader wraps it, and
                // getEncoding rewinds the stream afterwards.
                if (encoding == null)
                {
                    // If the user has not given a character encoding, try to detect one from the file.
                    getEncoding(stream);
                }
                reader = new StreamReader(stream, encoding);
                // Sampling reads ahead with the same reader, so getDelimiterChar seeks back and
                // drops buffered text before any record is parsed.
                if (autoDetectDelimiter)
                {
                    getDelimiterChar(reader, stream);
                    delimiterCharDetected = true;
                }
                // Cleared here so the check after the loop can tell whether the limit branch
                // already built the CsvFile; a file from an earlier call is dropped.
                file = null; ;

                List<string> record;
                while ((record = readRecord(reader)) != null)
                {
                    records.Add(record);

                    // Once the limit is hit, the remaining text is only scanned to count lines, so
                    // a total is known without keeping those rows in memory.
                    if (records.Count >= MAX_RECORDS)
                    {
                        // Calculate records count
                        int recordsCount = records.Count;
                        int read;
                        bool ongoingRecord = false;
                        // Each CR or LF closes a line, and after a CR one more character is read
                        // so that a CR LF pair counts once. For a remainder of x, CR, LF, y, LF, z
                        // the count grows at the CR, again at the LF after y, and once more below
                        // for the unterminated z, giving 1003 after 1000 stored rows. Physical
                        // lines are counted, not parsed rows.
                        while ((read = reader.Read()) != -1)
                        {
                            char c = (char)read;
                            if (c == '\r' || c == '\n')
                            {
                                ongoingRecord = false;
                                recordsCount++;
                                if (c == '\r')
                                {
                                    int nextChar = reader.Read();
                                    // The character after a lone CR has already been consumed
                                    // here, so it is treated as the start of the next line.
                                    if (nextChar != -1 && (char)nextChar != '\n')
                                    {
                                        ongoingRecord = true;
                                    }
                                }
                            }
                            else
                            {
                                ongoingRecord = true;
                            }
                        }
                        if (ongoingRecord)
                        {
                            // Last line is an unended record.
                            recordsCount++;
                        }
                        // Built with the stored rows, the flag true and the line-based total,
                        // unlike the shorter constructor below, which gets only the rows.
                        file = new CsvFile(records, encoding, true, recordsCount);
                        break;
                    }
                }

                // Reached when the file had fewer rows than MAX_RECORDS, so every row is in
                // memory.
                if (file == null)
                    file = new CsvFile(records, encoding);
            }
            catch (Exception) { }
            finally
            {
                // Closing the reader also closes the FileStream it wraps. Exceptions from opening
                // or parsing are swallowed above, so the method returns whatever file holds, which
                // is null if the failure came after it was cleared.
                if (reader != null)
                    reader.Close();
            }

            return file;
        }

        /// <summary>
        /// Sets the delimiterChar by checking the first records of the file.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="stream"></param>
        private void getDelimiterChar(StreamReader reader, FileStream stream)
        {
            // Joins the first five physical lines, without separators, into one sample for
            // detectDelimiter.
            StringBuilder tmpString = new StringBuilder();
            string? record;
            int recordNo = 0;
            // Read top 5 records
            while (recordNo < 5 && (record = reader.ReadLine()) != null)
            {
                tmpString.Append(record);
                recordNo++;
            }
            delimiterChar = detectDelimiter(tmpString.ToString());
            // Rewinding the stream alone is not enough. The StreamReader has already buffered
            // text, so DiscardBufferedData is needed or parsing would resume mid-file.
            stream.Seek(0, SeekOrigin.Begin);
            reader.DiscardBufferedData();
        }

        /// <summary>
        /// Detects the encoding of the file.
        /// </summary>
        /// <param name="stream"></param>
        private void getEncoding(FileStream stream)
        {
            // Detection reads from the stream, so its position has to be reset before the
            // StreamReader is created on it.
            Encoding detectedEncoding = CharsetEncoding.GetEncoding(stream, true);
            stream.Position = 0; // Rewind the stream so it can be read again.
            encoding = detectedEncoding;
        }
        /// <summary>
        /// Detects the character that is used to split the fields.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static char detectDelimiter(string str)
        {
            // Counts every comma and semicolon in the sample, including those inside quoted text.
            // For a sample a;b;c,d there are two semicolons against one comma, so ';' is returned.
            // A tie, including a sample with neither character, returns ','.
            int countComma = 0, countSemiColon = 0;
            foreach (char c in str)
            {
                if (c == ',')
                {
                    countComma++;
                }
                else if (c == ';')
                {
                    countSemiColon++;
                }
            }
            if (countSemiColon > countComma)
                return ';';
            else
                return ',';
        }

        /// <summary>
        /// Imports the records of the Csv file to the target.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token that can be used to cancel this method.</param>
        /// <param name="target">The <see cref="IImportTarget"/> to import the contacts to.</param>
        /// <param name="progress">An <see cref="IImportProgress"/> that tracks the progress of the import and handles error and debug messages.</param>
        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            // Import can run without an explicit LoadCsvFile call. Loading is attempted here, and
            // a null result ends the import with a warning.
            if (file == null)
            {
                LoadCsvFile();
            }
            if (file == null)
            {
                progress.LogWarning(filePath, Resources.Csv.ErrorFailedToLoadFile);
                return;
            }
            // Counts contacts queued so far across both passes; it is the progress numerator and
            // the number in the completion message.
            int step = 0;
            // The queue is disposed when the block ends, after both passes, on an early return, or
            // when cancellation throws.
            using (ImportQueue importQueue = target.GetImportQueue(FolderType.Contact))
            {
                if (importQueue == null)
                {
                    progress.LogWarning(filePath, Resources.Csv.ErrorFailedToGetContactQueue);
                    return;
                }
                progress.Report(0, 1, string.Format(Resources.Csv.StatusMessage, step, file.RecordsCount));
                // Cancellation is checked before each row, so rows already added stay in the queue
                // when the exception is thrown.
                foreach (List<string> record in file.AllRecords)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException();
                    }

                    // The size hint is the number of field characters times two, the UTF-16 size
                    // of the text. Quotes and separators are not counted. The contact is built
                    // against the column definitions of the loaded file.
                    importQueue.Add(createContactFromRecord(record), record.Sum(x => x.Length) * 2);
                    step++;
                    progress.Report(step, file.RecordsCount, string.Format(Resources.Csv.StatusMessage, step, file.RecordsCount));
                }
                // Only a file cut at MAX_RECORDS rows has rows left on disk, and they are read in
                // a fresh pass rather than from memory.
                if (file.Incomplete)
                {
                    StreamReader? reader = null;
                    try
                    {
                        // Fixes #3994: If the file is already open for writing, this will fail. FileShare.ReadWrite fixes it.
                        FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // encoding is normally already set by LoadCsvFile, so the reopened file is
                        // decoded the same way as the first pass.
                        if (encoding == null)
                        {
                            // If the user has not given a character encoding, try to detect one from the file.
                            getEncoding(stream);
                        }
                        reader = new StreamReader(stream, encoding);
                        if (autoDetectDelimiter && !delimiterCharDetected) // Only detecte delimiter when it is not detected previously.
                        {
                            getDelimiterChar(reader, stream);
                            delimiterCharDetected = true;
                        }

                        List<string> record;
                        // Skips MAX_RECORDS physical lines, the number of rows the first pass kept
                        // in memory, before parsing resumes.
                        for (int i = 0; i < MAX_RECORDS; i++)
                            reader.ReadLine();
                        // Position of the underlying FileStream, which advances in whole buffer
                        // reads of the StreamReader rather than line by line.
                        long streamPos = reader.BaseStream.Position;
                        while ((record = readRecord(reader)) != null)
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                throw new OperationCanceledException();
                            }
                            // Difference round-up makes it slightly larger than actual memory usage, but is a much safer bet from avoiding overallocation in cases with wide character sets.
                            int diff = (int)(reader.BaseStream.Position - streamPos);
                            streamPos = reader.BaseStream.Position;
                            importQueue.Add(createContactFromRecord(record), diff);
                            step++;
                            progress.Report(step, file.RecordsCount, string.Format(Resources.Csv.StatusMessage, step, file.RecordsCount));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in this pass is logged as a warning against the file and
                        // ends the pass; rows queued before it stay in the queue.
                        progress.LogWarning(filePath, ex.Message);
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Close();
                    }
                }
            }

            // Reports the final count with the completion message; the early returns above never
            // reach it.
            progress.Report(step, file.RecordsCount, string.Format(Resources.Csv.Completed, step));
        }
        /// <summary>
        /// Creates a new <see cref="ContactItem"/> from the given list of records.
        /// </summary>
        /// <param name="record">The list of records that contain the necessary information for creating a single <see cref="ContactItem"/>.</param>
        /// <returns>A <see cref="ContactItem"/> that was created using the given list of records as base.</returns>
        private ContactItem createContactFromRecord(List<string> record)
        {
            // Name parts and the split home and work address parts are collected here and combined
            // after the loop, because their columns can appear in any order.
            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName = string.Empty;
            string prefix = string.Empty;
            string suffix = string.Empty;
            string displayname = string.Empty;
            string nickname = string.Empty;
            string salutation = string.Empty;
            string homeStreet = string.Empty;
            string homeCity = string.Empty;
            string homeZip = string.Empty;
            string homeState = string.Empty;
            string homeCountry = string.Empty;
            string workStreet = string.Empty;
            string workCity = string.Empty;
            string workZip = string.Empty;
            string workState = string.Empty;
            string workCountry = string.Empty;
            // One per contact; it supplies the purpose label for every address of this record,
            // whether parsed whole or assembled from parts.
            PurposeCounter purposeCounter = new PurposeCounter();
            ContactComposer contactComposer = new ContactComposer(ContactType.Contact);
            // Counts non-empty Email columns seen so far. It numbers the email purpose and picks
            // the matching EmailDisplayAs column.
            int emailToPut = 0;
            // Shared by Webpage and WorkWebpage, so their labels run URL_1, URL_2 and so on in
            // column order.
            int numberOfWebpages = 0;
            bool isHomeAddress = false;
            bool isDisplayNameFound = false;
            bool isWorkAddress = false;
            // Column i of the record is read through the field definition at the same index of the
            // loaded file. Columns past the last definition are ignored, and empty values are
            // skipped.
            for (int i = 0; i < record.Count; i++)
            {
                if (i >= file.AllFieldsDefinition.Count)
                {
                    break; // The record has a greater count from the defined fields count.
                }

                string value = record[i];
                if (string.IsNullOrEmpty(value))
                {
                    continue; // No information.
                }

                // A type that matches no case below falls through the switch, and its value is
                // dropped.
                string fieldDefinition = file.AllFieldsDefinition[i].Type;
                switch (fieldDefinition)
                {
                    case "FirstName":
                        firstName = value;
                        break;
                    case "DisplayName":
                        displayname = value;
                        isDisplayNameFound = true;
                        break;
                    case "LastName":
                        lastName = value;
                        break;
                    case "MiddleName":
                        middleName = value;
                        break;
                    case "FileAs":
                        contactComposer.FileAs = value;
                        break;
                    case "Prefix":
                        prefix = value;
                        break;
                    case "Suffix":
                        suffix = value;
                        break;
                    case "Gender":
                        // Accepts male or female in any letter case under the current culture, or
                        // the codes 1 and 2.
                        if (value.Equals("male", StringComparison.CurrentCultureIgnoreCase) || value == "1")
                            contactComposer.Gender = Gender.Male;
                        else if (value.Equals("female", StringComparison.CurrentCultureIgnoreCase) || value == "2")
                            contactComposer.Gender = Gender.Female;
                        else
                            contactComposer.Gender = Gender.Unknown; // In any case, if the value is neither 1 or 2 or male or female, then it is unknown.
                        break;
                    case "Email":
                        emailToPut++;
                        int emailDisplayAsIndex = -1; // by default, we have to use the email itself as the display, because there is no emailDispalyAs index.
                        int counter = 0;
                        // Pairs the nth Email column with the nth EmailDisplayAs column. With
                        // columns Email, EmailDisplayAs, Email, EmailDisplayAs, the second address
                        // has emailToPut 2. The scan counts EmailDisplayAs at indexes 1 and 3, so
                        // index 3 supplies its display name.
                        for (int j = 0; j < record.Count && j < file.AllFieldsDefinition.Count; j++)
                        {
                            if (file.AllFieldsDefinition[j].Type == "EmailDisplayAs")
                            {
                                counter++; // when counter equals to emailToPut, then we have found the display name for the corresponding email address
                                if (counter == emailToPut)
                                {
                                    emailDisplayAsIndex = j;
                                    break;
                                }
                            }
                        }
                        try
                        {
                            // Without a matching display column, or when the record is too short
                            // to reach it, only the address is passed.
                            MailAddress mailAddress = emailDisplayAsIndex == -1 || record.Count <= emailDisplayAsIndex ? MailAddress.Create(value) : MailAddress.Create(record[emailDisplayAsIndex], value);
                            // The purpose is EMAIL_ followed by emailToPut, which also serves as
                            // the order value. An address that fails to parse is skipped, but its
                            // number is still used up.
                            contactComposer.Emails.Add(new ContactEmail(mailAddress, "EMAIL_" + emailToPut.ToString(), "", emailToPut));
                        }
                        catch (FormatException)
                        {
                            // SKip this one.
                            break;
                        }
                        break;
                    case "Phone":
                        // Each number's order value is its position in the list, one more than the
                        // count already added.
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "WorkPhone":
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "WORK_1", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "HomePhone":
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "HOME_1", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "MobilePhone":
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "CELL_1", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "Fax":
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "FAXOTHER", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "WorkFax":
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "FAXWORK_1", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "HomeFax":
                        contactComposer.Telephones.Add(new ContactTelephone("", value, "", "FAXHOME_1", "", contactComposer.Telephones.Count + 1));
                        break;
                    case "Address":
                        // Free-form address text goes through the shared parser, and each
                        // GetAddress call takes a new purpose label from purposeCounter.
                        if (contactAddressParser == null)
                        {
                            contactAddressParser = new ContactAddressParser();
                        }
                        contactAddressParser.UpdateData(value);
                        contactComposer.Addresses.Add(contactAddressParser.GetAddress(purposeCounter.GetPurposeWithCounter("OTHER")));
                        break;
                    case "HomeAddress":
                        if (contactAddressParser == null)
                        {
                            contactAddressParser = new ContactAddressParser();
                        }
                        contactAddressParser.UpdateData(value);
                        contactComposer.Addresses.Add(contactAddressParser.GetAddress(purposeCounter.GetPurposeWithCounter("HOME")));
                        break;
                    // Part columns only store their value. The home address is built once after
                    // the loop if any home part was present.
                    case "HomeAddressStreet":
                        homeStreet = value;
                        isHomeAddress = true;
                        break;
                    case "HomeAddressCity":
                        homeCity = value;
                        isHomeAddress = true;
                        break;
                    case "HomeAddressZip":
                        homeZip = value;
                        isHomeAddress = true;
                        break;
                    case "HomeAddressState":
                        homeState = value;
                        isHomeAddress = true;
                        break;
                    case "HomeAddressCountry":
                        homeCountry = value;
                        isHomeAddress = true;
                        break;
                    case "WorkAddress":
                        if (contactAddressParser == null)
                        {
                            contactAddressParser = new ContactAddressParser();
                        }
                        contactAddressParser.UpdateData(value);
                        contactComposer.Addresses.Add(contactAddressParser.GetAddress(purposeCounter.GetPurposeWithCounter("WORK")));
                        break;
                    case "WorkAddressStreet":
                        workStreet = value;
                        isWorkAddress = true;
                        break;
                    case "WorkAddressCity":
                        workCity = value;
                        isWorkAddress = true;
                        break;
                    case "WorkAddressZip":
                        workZip = value;
                        isWorkAddress = true;
                        break;
                    case "WorkAddressState":
                        workState = value;
                        isWorkAddress = true;
                        break;
                    case "WorkAddressCountry":
                        workCountry = value;
                        isWorkAddress = true;
                        break;
                    case "JobTitle":
                        contactComposer.Title = value;
                        break;
                    case "Company":
                        contactComposer.Organization = value;
                        break;
                    case "Birthday":
                        DateTime tmpDate;
                        // Text dates are parsed with the current culture. A plain integer is
                        // converted through FromOADate instead, and a value it rejects with
                        // ArgumentException is dropped.
                        if (DateTime.TryParse(value, out tmpDate))
                        {
                            contactComposer.Birthday = tmpDate;
                        }
                        else if (long.TryParse(value, out long oaDate))
                        {
                            try
                            {
                                contactComposer.Birthday = DateTime.FromOADate(oaDate - 2415018.5);
                            }
                            catch (ArgumentException)
                            {
                                // Just skip it if the date is incorrect and cannot be converted.
                            }
                        }
                        break;
                    case "Nickname":
                        nickname = value;
                        break;
                    case "IM":
                        // The scheme prefix is matched without regard to letter case and cut off
                        // by its length, so icq:12345 becomes 12345 with type ICQ. Text without a
                        // known prefix is kept whole with type Unknown.
                        if (value.StartsWith("skype:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            contactComposer.InstantMessengers.Add(new ContactIM(value.Substring(6), IMType.Skype, value.Substring(6)));
                        }
                        else if (value.StartsWith("icq:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            contactComposer.InstantMessengers.Add(new ContactIM(value.Substring(4), IMType.ICQ, value.Substring(4)));
                        }
                        else if (value.StartsWith("aim:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            contactComposer.InstantMessengers.Add(new ContactIM(value.Substring(4), IMType.AIM, value.Substring(4)));
                        }
                        else if (value.StartsWith("jabber:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            contactComposer.InstantMessengers.Add(new ContactIM(value.Substring(7), IMType.Jabber, value.Substring(7)));
                        }
                        else if (value.StartsWith("msn:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            contactComposer.InstantMessengers.Add(new ContactIM(value.Substring(4), IMType.MSN, value.Substring(4)));
                        }
                        else
                        {
                            contactComposer.InstantMessengers.Add(new ContactIM(value, IMType.Unknown, value));
                        }
                        break;
                    case "Freebusy":
                        contactComposer.URIs.Add(new ContactHomepage(value, "FBURL_1", string.Empty));
                        break;
                    case "WorkWebpage":
                    case "Webpage":
                        ++numberOfWebpages;
                        contactComposer.URIs.Add(new ContactHomepage(value, "URL_" + numberOfWebpages.ToString(), string.Empty));
                        break;
                    case "Tag":
                        // Splits on commas whatever delimiterChar is. Pieces are trimmed and empty
                        // ones dropped, so a, ,b gives the tags a and b.
                        string[] tags = value.Split(',');
                        for (int k = 0; k < tags.Length; k++)
                        {
                            string possibleTag = tags[k].Trim();
                            if (!string.IsNullOrEmpty(possibleTag))
                                contactComposer.CategoryNames.Add(possibleTag);
                        }
                        break;
                    case "Notes":
                        contactComposer.Comment = value;
                        break;
                    case "Salutation":
                        salutation = value;
                        break;
                    case "Spouse":
                        contactComposer.Spouse = value;
                        break;
                    case "Children":
                        contactComposer.Children = value;
                        break;
                    case "Anniversary":
                        // Only a parsable date is kept; unlike Birthday there is no numeric
                        // fallback.
                        if (DateTime.TryParse(value, out DateTime anniversary))
                        {
                            contactComposer.Anniversary = anniversary;
                        }
                        break;
                    case "Hobbies":
                        contactComposer.Hobbies = value;
                        break;
                    case "Languages":
                        // Same comma splitting and trimming as Tag, into the language list.
                        string[] languages = value.Split(',');
                        for (int k = 0; k < languages.Length; k++)
                        {
                            string possibleLanguage = languages[k].Trim();
                            if (!string.IsNullOrEmpty(possibleLanguage))
                                contactComposer.LanguageList.Add(possibleLanguage);
                        }
                        break;
                    case "Department":
                        contactComposer.Department = value;
                        break;
                    case "Office":
                        contactComposer.Office = value;
                        break;
                    case "Profession":
                        contactComposer.Profession = value;
                        break;
                    case "ManagersName":
                        contactComposer.ManagersName = value;
                        break;
                    case "ManagersPhone":
                        contactComposer.ManagersPhone = value;
                        break;
                    case "AssistantsName":
                        contactComposer.AssistantsName = value;
                        break;
                    case "AssistantsPhone":
                        contactComposer.AssistantsPhone = value;
                        break;
                    case "ReferredBy":
                        contactComposer.ReferredBy = value;
                        break;
                    case "BankAccount":
                        contactComposer.BankAccount = value;
                        break;
                    case "CalendarURI":
                        contactComposer.URIs.Add(new ContactHomepage(value, "CALURI", ""));
                        break;
                    case "CalendarRequestURI":
                        contactComposer.URIs.Add(new ContactHomepage(value, "CALADRURI", ""));
                        break;
                }
            }
            // Built from whichever home parts were present, with missing parts left as empty
            // strings. The purpose comes from the same purposeCounter used for the HomeAddress
            // column.
            if (isHomeAddress)
            {
                contactComposer.Addresses.Add(new ContactAddress(string.Empty, homeStreet, homeCity, homeState, homeCountry, homeZip, purposeCounter.GetPurposeWithCounter("HOME"), string.Empty, string.Empty));
            }
            // Same assembly for the work parts, with a WORK purpose from the shared counter.
            if (isWorkAddress)
            {
                contactComposer.Addresses.Add(new ContactAddress(string.Empty, workStreet, workCity, workState, workCountry, workZip, purposeCounter.GetPurposeWithCounter("WORK"), string.Empty, string.Empty));
            }
            contactComposer.Name = new ContactName(prefix, firstName, middleName, lastName, suffix, displayname, nickname, string.Empty, salutation);
            if (!isDisplayNameFound)
            {
                contactComposer.Name = contactComposer.Name.WithDefaultDisplayName(); // if display name is not found in the CSV file, then we need to use some specific string as the display name (e.g., formed by the first + middle + last names).
            }
            // The ContactItem is created from the composer only after every column and the name
            // have been applied.
            ContactItem contactItem = new ContactItem(contactComposer);
            return contactItem;
        }
        /// <summary>
        /// Reads the file and gets the information about a record.
        /// </summary>
        /// <param name="reader">The reader that is used to read the targeted file.</param>
        /// <returns>corresponding to a row of records, or null for end of file.</returns>
        private List<string> readRecord(StreamReader reader)
        {
            // Reads physical lines until one yields a row with at least one non-empty field. Blank
            // lines and rows whose fields are all empty are skipped, and null is returned at end
            // of file.
            string? line;
            while ((line = reader.ReadLine()) != null)
            {
                List<string> fields = new List<string>();
                // inQuotes is true between an opening and a closing quote. justEnded marks that a
                // quoted field was just stored, so the delimiter right after it does not store a
                // second, empty copy.
                bool inQuotes = false;
                bool justEnded = false;
                int startPos = 0;

                // For example, with a comma delimiter, a,"b,c",d is parsed like this. The comma at
                // index 1 stores a, and the quote at 2 opens a field starting at 3. The comma at 4
                // is inside quotes and is ignored. The quote at 6 stores b,c, and the comma at 7
                // only clears justEnded. At the last index, d is stored.
                for (int i = 0; i < line.Length; i++)
                {
                    char c = line[i];

                    if (c == '"')
                    {
                        if (inQuotes)
                        {
                            // A doubled quote inside a quoted field is an escaped quote. The index
                            // skips its second half, and the Replace below turns the pair into one
                            // quote.
                            if (i < line.Length - 1 && line[i + 1] == '"')
                            {
                                // Two consecutive quotes, skip the next one.
                                i++;
                            }
                            else
                            {
                                inQuotes = false;
                                justEnded = true;
                                string unquoted = line.Substring(startPos, i - startPos).Replace("\"\"", "\"");
                                fields.Add(unquoted);
                                startPos = i + 1;
                            }
                        }
                        else
                        {
                            inQuotes = true;
                            startPos = i + 1;
                        }
                    }
                    else if (c == delimiterChar && !inQuotes)
                    {
                        if (!justEnded)
                        {
                            string field = line.Substring(startPos, i - startPos).Replace("\"\"", "\"");
                            fields.Add(field);
                        }
                        else
                        {
                            justEnded = false;
                        }
                        startPos = i + 1;
                    }

                    // End-of-line handling runs inside the loop so the line can still be extended
                    // when a quote is open.
                    if (i == line.Length - 1)
                    {
                        // A line ending inside quotes gets the next physical line appended with
                        // Environment.NewLine. The loop condition sees the new length, so parsing
                        // continues into it. If the file ends there, the loop stops and no row is
                        // returned for that text.
                        if (inQuotes)
                        {
                            string? nextLine = reader.ReadLine();
                            if (nextLine != null)
                            {
                                line += Environment.NewLine + nextLine;
                            }
                        }
                        else
                        {
                            // After a trailing delimiter, startPos is past the last index, so no
                            // trailing field is added. An empty last field is also never stored.
                            if (i >= startPos)
                            {
                                string lastField = line.Substring(startPos, i - startPos + 1).Replace("\"\"", "\"");
                                if (!string.IsNullOrEmpty(lastField))
                                {
                                    fields.Add(lastField);
                                }
                            }

                            // A row such as ,,, yields only empty fields from the delimiter
                            // branch, so it is skipped and the next line is read.
                            bool allEmpty = true;
                            foreach (string field in fields)
                            {
                                if (!string.IsNullOrEmpty(field))
                                {
                                    allEmpty = false;
                                    break;
                                }
                            }
                            if (!allEmpty)
                            {
                                return fields;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Number of rows LoadCsvFile keeps in memory, and the number of lines Import skips before
        /// streaming the rest.
        /// </summary>
        private static int MAX_RECORDS = 1000;
    }
}
