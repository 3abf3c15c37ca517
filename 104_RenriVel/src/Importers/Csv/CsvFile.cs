/*
 * Holds parsed CSV rows and exposes a filtered view of them. allRecords keeps the rows as given,
 * while currentRecords and currentFieldsDefinition are rebuilt by the ResolveFirstLine and
 * HideEmptyColumns setters. Those views use the first row as column names or drop columns that are
 * empty in every row. Rows are copied before any removal, so allRecords and its inner lists stay
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenriVel.Importers.Csv
{
	class CsvFile
	{
		/// <summary>
		/// Length of the longest row in currentRecords, recomputed by updateFieldCount after each
		/// change to the view.
		/// </summary>
		int maxFieldCount;
		bool resolveFirstLine;
		bool hideEmptyColumns;
		bool incomplete;
		int approximateRecordsCount;
		List<List<string>> currentRecords;
		List<List<string>> allRecords;
		List<CsvFieldDefinition> currentFieldsDefinition;
		List<CsvFieldDefinition> allFieldsDefinition;
		Encoding encoding;

		public List<List<string>> CurrentRecords
		{
			get
			{
				return currentRecords;
			}
		}

		public List<List<string>> AllRecords
		{
			get
			{
				// Returns a shallow copy without the header row; allRecords itself always keeps
				// it.
				if(resolveFirstLine && allRecords.Count > 0)
				{
					List<List<string>> recordsMinusFirst = new List<List<string>>(allRecords);
					recordsMinusFirst.RemoveAt(0);
					return recordsMinusFirst;
				}
				return allRecords;
			}
		}

		public List<CsvFieldDefinition> CurrentFieldsDefinition
		{
			get
			{
				return currentFieldsDefinition;
			}
		}

		public List<CsvFieldDefinition> AllFieldsDefinition
		{
			get
			{
				return allFieldsDefinition;
			}
		}

		public int FieldCount
		{
			get
			{
				// Names can outnumber data columns when the header row is longer than every data
				// row, and the reverse when rows are longer than the header.
				return Math.Max(currentFieldsDefinition.Count, maxFieldCount);
			}
		}

		public bool ResolveFirstLine
		{
			get
			{
				return resolveFirstLine;
			}
			set
			{
				if(value != resolveFirstLine)
				{
					resolveFirstLine = value;
					
					if(resolveFirstLine)
						getFieldsDefinitionsFromFirstLine();
					else
					{
						currentRecords = allRecords;
						currentFieldsDefinition = new List<CsvFieldDefinition>(allFieldsDefinition);
					}
					updateFieldCount();

					// Empty columns are checked again on the new record set, since a header row
					// may have been the only data in a column.
					if(hideEmptyColumns)
						removeEmptyColumns();
					else
						currentFieldsDefinition = new List<CsvFieldDefinition>(allFieldsDefinition);
					updateFieldCount();
				}
			}
		}

		public bool HideEmptyColumns
		{
			get
			{
				return hideEmptyColumns;
			}
			set
			{
				if(value != hideEmptyColumns)
				{
					hideEmptyColumns = value;

					if(hideEmptyColumns)
					{
						removeEmptyColumns();
						updateFieldCount();
						return;
					}

					currentFieldsDefinition = new List<CsvFieldDefinition>(allFieldsDefinition);
					if(resolveFirstLine)
					{
						currentRecords = new List<List<string>>(allRecords);
						if(currentRecords.Count > 0)
							currentRecords.RemoveAt(0);
					}
					else
						currentRecords = allRecords;
					updateFieldCount();
				}
			}
		}

		public Encoding Encoding
		{
			get
			{
				return encoding;
			}
		}

		public bool Incomplete
		{
			get
			{
				return incomplete;
			}
		}

		public int RecordsCount
		{
			get
			{
				// For a partial read this is the caller-supplied estimate, not the number of
				// loaded rows.
				if(incomplete)
					return approximateRecordsCount;
				return currentRecords.Count;
			}
		}

		public CsvFile(
			List<List<string>> records, 
			Encoding encoding,
			bool incomplete,
			int approximateRecordsCount)
			: this(records, encoding)
		{
			this.incomplete = incomplete;
			this.approximateRecordsCount = approximateRecordsCount;
		}

		public CsvFile(List<List<string>> records, Encoding encoding)
		{
			// Both fields share one list until a view change replaces currentRecords with a copy.
			allRecords = currentRecords = records;
			this.encoding = encoding;
			updateFieldCount();
			currentFieldsDefinition = new List<CsvFieldDefinition>();
			// Without a header, every column starts with an empty name.
			for(int i = 0; i < maxFieldCount; i++)
				currentFieldsDefinition.Add(new CsvFieldDefinition(""));
			allFieldsDefinition = new List<CsvFieldDefinition>(currentFieldsDefinition);
		}

		void updateFieldCount()
		{
			maxFieldCount = 0;
			foreach(List<string> record in currentRecords)
				maxFieldCount = Math.Max(maxFieldCount, record.Count);
		}

		void removeEmptyColumns()
		{
			if(currentRecords.Count == 0)
				return;
			// The outer list is copied so that removing cells never changes allRecords.
			if(currentRecords == allRecords)
				currentRecords = new List<List<string>>(allRecords);
			
			// Columns are scanned right to left, so removing index i never shifts a column not yet
			// checked.
			for(int i = maxFieldCount - 1; i >= 0; i--)
			{
				bool noData = true;
				foreach(List<string> record in currentRecords)
				{
					// Rows too short to reach column i count as empty there; for rows ["a","","c"]
					// and ["b",""], only column 1 is dropped, giving ["a","c"] and ["b"].
					if(record.Count > i)
					{
						if(!String.IsNullOrEmpty(record[i]))
						{
							noData = false;
							break;
						}
					}
				}
				if(noData)
				{
					for(int j = 0; j < currentRecords.Count; j++)
					{
						if(currentRecords[j].Count > i)
						{
							// Each affected row is copied first, because its list may still be
							// shared with allRecords.
							currentRecords[j] = new List<string>(currentRecords[j]);
							currentRecords[j].RemoveAt(i);
						}
					}
					if(currentFieldsDefinition.Count > i)
						currentFieldsDefinition.RemoveAt(i);
				}
			}
		}

		void getFieldsDefinitionsFromFirstLine()
		{
			if(allRecords.Count > 0)
			{
				currentRecords = new List<List<string>>(allRecords);
				currentRecords.RemoveAt(0);
				
				currentFieldsDefinition.Clear();
				List<string> firstLine = allRecords[0]; 
				for(int i = 0; i < firstLine.Count; i++)
					currentFieldsDefinition.Add(new CsvFieldDefinition(firstLine[i]));
				// FieldCount is read on each pass, so padding stops at the longest earlier row; a
				// 2-name header over 4-wide rows gets 2 empty names.
				for(int i = firstLine.Count; i < FieldCount; i++)
					currentFieldsDefinition.Add(new CsvFieldDefinition(""));
				
				allFieldsDefinition = new List<CsvFieldDefinition>(currentFieldsDefinition);
			}
		}
	}
}
