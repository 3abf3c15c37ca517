/*
 * Holds parsed CSV rows and shows them through two views. One view is the full record list with
 * per-column field definitions; the other is a current view the caller can reshape. Turning on
 * ResolveFirstLine treats row 0 as a header, builds the definitions from its cells and drops that
 * row from the current records. Turning on HideEmptyColumns removes every column in which no row
 * has a non-empty value, from both the current rows and the current definitions. Rows are copied
 * before they are edited, so the full record list keeps its original rows.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenriVel.Import.Csv;

public class CsvFile {
	/// <summary>
	/// Max column count in CSV
	/// </summary>
	private int maxFieldCount;

	private bool resolveFirstLine;
    private bool hideEmptyColumns;
    /// <summary>
    /// When set, the loaded rows are only part of the data, and RecordsCount reports the count
    /// supplied by the caller instead.
    /// </summary>
    private bool incomplete = false;

    /// <summary>
    /// All CSV records  vithout first line (in case  firstline resolving)
    /// </summary>
    private List<List<string>> currentRecords;

    /// <summary>
    /// All CSV records
    /// </summary>
    private List<List<string>> allRecords;

    /// <summary>
    /// Fields defininitons without first line (in case  firstline resolving)
    /// </summary>
    private List<CsvFieldDefinition> currentFieldsDefinition;
    private List<CsvFieldDefinition> allFieldsDefinition;

    private Encoding encoding;
    private int approximateRecordsCount;

    public List<List<string>> CurrentRecords => currentRecords;

    /// <summary>
    /// While the first line is a header, this returns a new list without row 0. Otherwise it
    /// returns the internal list itself.
    /// </summary>
    public List<List<string>> AllRecords {
		get {
			if (resolveFirstLine && allRecords.Count > 0) {
				List<List<string>> records = new(allRecords);
				records.RemoveAt(0);
				return records;
			} else {
				return allRecords;
			}
		}
	}

    public List<CsvFieldDefinition> CurrentFieldsDefinition => currentFieldsDefinition;

    public List<CsvFieldDefinition> AllFieldsDefinition => allFieldsDefinition;

    /// <summary>
    /// Covers both header rows shorter than the data and data rows shorter than the header.
    /// </summary>
    public int FieldCount => Math.Max(currentFieldsDefinition.Count, maxFieldCount);

    public bool ResolveFirstLine {
        get => resolveFirstLine;
        // Switching the header mode rebuilds the records and definitions from the full data, then
        // reapplies or clears the empty-column filter.
        set {
            if (value != resolveFirstLine) {
                resolveFirstLine = value;
                if (resolveFirstLine) {
                    getFieldsDefinitionsFromFirstLine();
                } else {
                    currentRecords = allRecords;
                    currentFieldsDefinition = new List<CsvFieldDefinition>(allFieldsDefinition);
                }
                updateFieldCount();
                if (hideEmptyColumns) {
                    removeEmptyColumns();
                } else {
                    currentFieldsDefinition = new List<CsvFieldDefinition>(allFieldsDefinition);
                }
                updateFieldCount();
            }
        }
    }

    public bool HideEmptyColumns {
        get => hideEmptyColumns;
        set {
            if (value != hideEmptyColumns) {
                hideEmptyColumns = value;
                if (hideEmptyColumns) {
                    removeEmptyColumns();
                    updateFieldCount();
                } else {
                    // Restores every column by rebuilding both lists from the full data and
                    // dropping the header row again when one is in use.
                    currentFieldsDefinition = new List<CsvFieldDefinition>(allFieldsDefinition);
                    if (resolveFirstLine) {
                        currentRecords = new List<List<string>>(allRecords);
                        if (currentRecords.Count > 0) {
                            currentRecords.RemoveAt(0);
                        }
                    } else {
                        currentRecords = allRecords;
                    }
                    updateFieldCount();
                }
            }
        }
    }

	public Encoding Encoding => encoding;

	public bool Incomplete => incomplete;

    /// <summary>
    /// The actual count excludes the header row whenever ResolveFirstLine is on.
    /// </summary>
    public int RecordsCount { 
		get { 
			if (incomplete) {
				return approximateRecordsCount;
			}
		    return currentRecords.Count;
		} 
	}
   
    public CsvFile(List<List<string>> records, Encoding encoding, bool incomplete, int approximateRecordsCount)
		:this(records, encoding) { 
		this.incomplete = incomplete;
		this.approximateRecordsCount = approximateRecordsCount;
    }

	public CsvFile(List<List<string>> records, Encoding encoding) {
		allRecords = currentRecords = records;
		this.encoding = encoding;
		updateFieldCount();
		currentFieldsDefinition =new List<CsvFieldDefinition>();
		// Without a header, every column from 0 up to the widest row gets a definition whose Type
		// is null.
		for (int i = 0; i < maxFieldCount; i++) {
			currentFieldsDefinition.Add(new CsvFieldDefinition(""));
		}
		allFieldsDefinition =  new List<CsvFieldDefinition>(currentFieldsDefinition);
	}

	private void updateFieldCount() {
		maxFieldCount = 0;
		foreach (List<string> list in currentRecords) {
			maxFieldCount = Math.Max(maxFieldCount, list.Count);
		}
	}

	/// <summary>
	/// Columns are scanned from the highest index down, so removing a column never shifts the
	/// columns still waiting to be checked. For example, with rows ["a","","c"] and ["d",""],
	/// column 2 keeps "c" and column 1 is empty, so the rows become ["a","c"] and ["d"].
	/// </summary>
	private void removeEmptyColumns() {
		if (currentRecords.Count == 0) {
			return;
		}
		// Makes a separate outer list before rows are replaced, so the full record list is not
		// changed.
		if (currentRecords == allRecords) {
			currentRecords = new List<List<string>>(allRecords);
		}
		bool empty;
		for (int columnIndex = maxFieldCount - 1; columnIndex >= 0; columnIndex--) {
			empty = true;
			foreach (List<string> record in currentRecords) {
				// A row too short to reach this column counts as empty for it.
				if (record.Count > columnIndex && !string.IsNullOrEmpty(record[columnIndex])) {
					empty = false;
					break;
				}
			}
			if (empty) {
				for (int index = 0; index < currentRecords.Count; index++) {
					if (currentRecords[index].Count > columnIndex) {
						// Copies the row before the removal, so the row object still shared with
						// the full record list is left intact.
						currentRecords[index] = new List<string>(currentRecords[index]);
						currentRecords[index].RemoveAt(columnIndex);
					}
				}
				if (currentFieldsDefinition.Count > columnIndex) {
					currentFieldsDefinition.RemoveAt(columnIndex);
				}
			}
		}
	}

	private void getFieldsDefinitionsFromFirstLine() {
		if (allRecords.Count > 0) {
			currentRecords = new List<List<string>>(allRecords);
			currentRecords.RemoveAt(0);
			currentFieldsDefinition.Clear();
			List<string> definitionStrings = allRecords[0];
			for (int i = 0; i < definitionStrings.Count; i++) {
				currentFieldsDefinition.Add(new CsvFieldDefinition(definitionStrings[i]));
			}
			// Pads with null-type definitions up to the widest data row when the header has fewer
			// cells.
			for (int i = definitionStrings.Count; i < this.FieldCount; i++) {
				currentFieldsDefinition.Add(new CsvFieldDefinition(""));
			}
			allFieldsDefinition = new List<CsvFieldDefinition>(currentFieldsDefinition);
		}
	}
}
