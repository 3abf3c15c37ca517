/*
 * Gives callers a reader that acts just like the wrapped one: every read and metadata member
 * forwards unchanged, so rows come straight from the wrapped reader. The only added work is in
 * Close and Dispose, which first end the wrapped reader and then hand the command to its parameter
 * clearing, so the parameters are let go only after the rows are done.
 */
using System;
using System.Data;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// A data reader that passes everything to the reader it wraps and, when closed or disposed,
    /// clears the parameters of the command that made it (see
    /// DbCommandExtensions.ExecuteReaderClearParams): the parameters stay bound while rows are read.
    /// </summary>
    internal sealed class ParamsClearingDataReaderProxy : IDataReader
    {
        /// <summary>
        /// Never replaced, so members such as IsClosed still report the wrapped reader's state
        /// after Close.
        /// </summary>
        private readonly IDataReader reader;
        /// <summary>
        /// Set to null by the first clearing; null here means the parameters were already cleared.
        /// </summary>
        private IDbCommand? command;

        public ParamsClearingDataReaderProxy(IDataReader reader, IDbCommand command)
        {
            this.reader = reader;
            this.command = command;
        }

        /// <summary>
        /// Taking the command out of the field before the call means Close followed by Dispose, or
        /// an exception from the clearing, never clears a second time.
        /// </summary>
        private void ClearParams()
        {
            // Only once, on the first Close or Dispose.
            var cmd = this.command;
            this.command = null;
            cmd?.ClearParams();
        }

        public void Close()
        {
            // The wrapped reader closes first, so the parameters are never cleared while it may
            // still be reading rows.
            this.reader.Close();
            this.ClearParams();
        }

        public void Dispose()
        {
            // If disposing the wrapped reader throws, the command is still held and a later Close
            // will still try to clear it.
            this.reader.Dispose();
            this.ClearParams();
        }

        /// <summary>
        /// Everything below forwards unchanged; indexes and buffer offsets mean what they mean to
        /// the wrapped reader.
        /// </summary>
        public int Depth => this.reader.Depth;
        public bool IsClosed => this.reader.IsClosed;
        public int RecordsAffected => this.reader.RecordsAffected;
        public int FieldCount => this.reader.FieldCount;
        public object this[int i] => this.reader[i];
        public object this[string name] => this.reader[name];
        public DataTable? GetSchemaTable() => this.reader.GetSchemaTable();
        public bool NextResult() => this.reader.NextResult();
        public bool Read() => this.reader.Read();
        public bool GetBoolean(int i) => this.reader.GetBoolean(i);
        public byte GetByte(int i) => this.reader.GetByte(i);
        public long GetBytes(int i, long fieldOffset, byte[]? buffer, int bufferoffset, int length) => this.reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        public char GetChar(int i) => this.reader.GetChar(i);
        public long GetChars(int i, long fieldoffset, char[]? buffer, int bufferoffset, int length) => this.reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
        public IDataReader GetData(int i) => this.reader.GetData(i);
        public string GetDataTypeName(int i) => this.reader.GetDataTypeName(i);
        public DateTime GetDateTime(int i) => this.reader.GetDateTime(i);
        public decimal GetDecimal(int i) => this.reader.GetDecimal(i);
        public double GetDouble(int i) => this.reader.GetDouble(i);
        public Type GetFieldType(int i) => this.reader.GetFieldType(i);
        public float GetFloat(int i) => this.reader.GetFloat(i);
        public Guid GetGuid(int i) => this.reader.GetGuid(i);
        public short GetInt16(int i) => this.reader.GetInt16(i);
        public int GetInt32(int i) => this.reader.GetInt32(i);
        public long GetInt64(int i) => this.reader.GetInt64(i);
        public string GetName(int i) => this.reader.GetName(i);
        public int GetOrdinal(string name) => this.reader.GetOrdinal(name);
        public string GetString(int i) => this.reader.GetString(i);
        public object GetValue(int i) => this.reader.GetValue(i);
        public int GetValues(object[] values) => this.reader.GetValues(values);
        public bool IsDBNull(int i) => this.reader.IsDBNull(i);
    }
}
