using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;


namespace RenriVel.Import.Pst.Rule
{
    /// <summary>
    /// Reads Outlook's rules stream (the PidTagRwRulesStream value of the rules organizer message, or
    /// an exported .rwz file) into a <see cref="RulesHeader"/>. All values are little-endian. The
    /// stream is a header with the rule count, then per rule its name, enabled state and elements;
    /// each element is an identifier, a parameter count and that many parameters, each opened by a
    /// 4-byte reserved value. Identifiers 200-299 are conditions, 300-399 actions, 500-599
    /// exceptions, the rest mandatory elements.
    /// </summary>
    public class RulesParser
    {
        private const uint Outlook2002Signature = 1000000;
        private const ushort NewClassTag = 0xFFFF;

        // Strings are UTF-16 from Outlook 2002 on (and in the unsigned Outlook 2003 stream), single
        // byte before.
        private bool unicode;
        private bool hasSignature;
        private string lastClassName;

        public RulesHeader Parse(byte[] data, CancellationToken cancellationToken, IImportProgress progress)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                return Parse(reader, cancellationToken, progress);
            }
        }

        public RulesHeader Parse(BinaryReader reader, CancellationToken cancellationToken, IImportProgress progress)
        {
            var header = new RulesHeader();

            uint signature = reader.ReadUInt32();
            hasSignature = signature == 0 || Enum.IsDefined(typeof(RulesHeader.OutlookVersion), signature);
            unicode = signature == 0 || signature >= Outlook2002Signature;
            lastClassName = null;

            if (!hasSignature)
            {
                // The oldest streams start directly with the rule count.
                reader.BaseStream.Seek(-4, SeekOrigin.Current);
            }
            else
            {
                if (signature != 0)
                {
                    header.Signature = signature;
                    if (signature >= Outlook2002Signature)
                    {
                        header.Flags = reader.ReadUInt32();
                    }

                    // Eight values of unknown meaning.
                    reader.ReadBytes(8 * 4);
                }
                else
                {
                    // The zero read as signature was the first of the eight unknown values.
                    reader.ReadBytes(7 * 4);
                }

                if (unicode)
                {
                    reader.ReadUInt32();
                }
            }

            int count = reader.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                header.Rules.Add(ReadRule(reader));
                progress?.Report(i + 1, count);
            }

            return header;
        }

        private Rule ReadRule(BinaryReader reader)
        {
            var rule = new Rule(reader.ReadUInt32(), ReadString(reader, unicode));
            rule.Enabled = reader.ReadUInt32() != 0;

            // Four values of unknown meaning.
            reader.ReadBytes(4 * 4);

            // The data size counts from the element count to the end of the rule's last element.
            uint dataSize = reader.ReadUInt32();
            long end = reader.BaseStream.Position + dataSize;

            int elementCount = reader.ReadUInt16();
            rule.ClassName = ReadClassTag(reader);

            for (int i = 0; i < elementCount; i++)
            {
                if (i > 0)
                {
                    ReadClassTag(reader);
                }

                uint identifier = reader.ReadUInt32();
                RuleElementData element = ReadElement(reader, identifier);
                if (element == null)
                {
                    // An element of unknown layout: keep its identifier and go on after the rule.
                    AddElement(rule, new UnknownRuleElementData(identifier));
                    reader.BaseStream.Position = end;
                    break;
                }

                AddElement(rule, element);
            }

            return rule;
        }

        private static void AddElement(Rule rule, RuleElementData element)
        {
            if (element.Identifier >= 200 && element.Identifier < 300)
            {
                rule.Conditions.Add(element);
            }
            else if (element.Identifier >= 300 && element.Identifier < 400)
            {
                rule.Actions.Add(element);
            }
            else if (element.Identifier >= 500 && element.Identifier < 600)
            {
                rule.Exceptions.Add(element);
            }
            else
            {
                rule.MandatoryElements.Add(element);
            }
        }

        /// <summary>
        /// Reads a serialized class tag: 0xFFFF introduces a new class (schema, name length, ASCII
        /// name); any other value refers to the class read before.
        /// </summary>
        private string ReadClassTag(BinaryReader reader)
        {
            if (reader.ReadUInt16() == NewClassTag)
            {
                reader.ReadUInt16();
                int length = reader.ReadUInt16();
                lastClassName = Encoding.ASCII.GetString(reader.ReadBytes(length));
            }

            return lastClassName;
        }

        /// <summary>
        /// Reads the parameter count and the parameters of an element. Returns null for an
        /// identifier whose layout is unknown.
        /// </summary>
        private RuleElementData ReadElement(BinaryReader reader, uint identifier)
        {
            uint parameterCount = reader.ReadUInt32();
            RuleElementData element = CreateListElement(identifier);
            bool reserved = false;

            for (uint i = 0; i < parameterCount; i++)
            {
                reserved = reader.ReadUInt32() != 0;
                element = ReadParameter(reader, identifier, element);
                if (element == null)
                {
                    return null;
                }
            }

            if (element == null)
            {
                // An element without parameters that has no class of its own (or lacks the
                // parameter its class needs) is wholly read: only its identifier is kept.
                element = new UnknownRuleElementData(identifier);
            }

            if (element is ExtendedRuleElementData extended)
            {
                extended.Extended = parameterCount != 0;
                extended.Reserved = reserved;
            }

            return element;
        }

        /// <summary>
        /// Creates the elements that exist without parameters (the simple ones) or gather every
        /// parameter into one list; null for the others.
        /// </summary>
        private static RuleElementData CreateListElement(uint identifier)
        {
            switch (identifier)
            {
                case 0xC8: case 0xC9: case 0xCA: case 0xDC: case 0xDE: case 0xE2: case 0xE3: case 0xF1: case 0xF6:
                case 0xF7: case 0x12D: case 0x132: case 0x13A: case 0x13B: case 0x142: case 0x143: case 0x148:
                case 0x14A: case 0x14C: case 0x14F: case 0x152: case 0x1F4: case 0x1F5: case 0x1F6: case 0x208:
                case 0x20A: case 0x20E: case 0x20F: case 0x216: case 0x21A: case 0x21B:
                    return new SimpleRuleElementData(identifier);
                case 0xCB: case 0xCC: case 0x12E: case 0x13C: case 0x144: case 0x147: case 0x1F7: case 0x1F8:
                    return new PeopleOrPublicGroupListRuleElementData(identifier);
                case 0xCD: case 0xCE: case 0xCF: case 0xE5: case 0xE6: case 0xE8: case 0xF5: case 0x1F9: case 0x1FA:
                case 0x1FB: case 0x211: case 0x212: case 0x213: case 0x219:
                    return new StringsListRuleElementData(identifier);
                case 0xD7: case 0x133: case 0x203:
                    return new CategoriesListRuleElementData(identifier);
                case 0xE4: case 0xF4: case 0x210: case 0x218:
                    return new FormTypeRuleElementData(identifier);
                case 0xDF: case 0x20B:
                    return new WithSelectedPropertiesOfDocumentOrFormsRuleElementData(identifier);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads one parameter (after its reserved value) into the element, creating it where the
        /// parameter carries its constructor's values. Returns null for an unknown identifier.
        /// </summary>
        private RuleElementData ReadParameter(BinaryReader reader, uint identifier, RuleElementData element)
        {
            switch (element)
            {
                case SimpleRuleElementData _:
                    // A simple element has no parameter layout to read.
                    return null;
                case PeopleOrPublicGroupListRuleElementData people:
                    uint valueCount = reader.ReadUInt32();
                    for (uint i = 0; i < valueCount; i++)
                    {
                        people.Values.Add(ReadPropertyValueArray(reader));
                    }
                    // Two values of unknown meaning.
                    reader.ReadBytes(2 * 4);
                    return people;
                case StringsListRuleElementData strings:
                    strings.Values.Add(ReadString(reader, unicode));
                    return strings;
                case CategoriesListRuleElementData categories:
                    categories.Categories.AddRange(SplitList(ReadString(reader, unicode)));
                    return categories;
                case FormTypeRuleElementData forms:
                    string formName = ReadString(reader, unicode);
                    forms.Forms.Add(new Form(formName, ReadString(reader, false)));
                    return forms;
                case WithSelectedPropertiesOfDocumentOrFormsRuleElementData properties:
                    properties.Forms.AddRange(SplitList(ReadString(reader, unicode)));
                    int propertyCount = reader.ReadUInt16();
                    for (int i = 0; i < propertyCount; i++)
                    {
                        properties.DocumentProperties.Add(ReadDocumentProperty(reader));
                    }
                    uint classCount = reader.ReadUInt32();
                    for (uint i = 0; i < classCount; i++)
                    {
                        properties.Classes.Add(ReadString(reader, false));
                    }
                    return properties;
            }

            switch (identifier)
            {
                case 0x64:
                    return new UnknownRuleElementData(identifier) { Flags = reader.ReadUInt32() };
                case 0x190:
                    return new ApplyRuleElementData(identifier) { Flags = (RuleElementFlag)reader.ReadUInt32() };
                case 0xD0: case 0x1FC:
                    return new FlaggedForActionRuleElementData(identifier, ReadString(reader, unicode));
                case 0xD2: case 0x137: case 0x1FE:
                    return new ImportanceRuleElementData(identifier) { Importance = (ImportanceType)reader.ReadUInt32() };
                case 0xD3: case 0x138: case 0x1FF:
                    return new SensitivityRuleElementData(identifier) { Sensitivity = (SensitivityType)reader.ReadUInt32() };
                case 0xE0: case 0x20C:
                    return new SizeInSpecificRangeRuleElementData(identifier) { MinSize = reader.ReadUInt32(), MaxSize = reader.ReadUInt32() };
                case 0xE1: case 0x20D:
                    bool includeAfter = reader.ReadUInt32() != 0;
                    byte[] after = reader.ReadBytes(12);
                    bool includeBefore = reader.ReadUInt32() != 0;
                    return new ReceivedInSpecificDateSpanRuleElementData(identifier, after, reader.ReadBytes(12))
                    {
                        IncludeAfterDate = includeAfter,
                        IncludeBeforeDate = includeBefore
                    };
                case 0xE9: case 0xEB: case 0xEC:
                    return new SendersListRuleElementData(identifier, ReadString(reader, false));
                case 0xED:
                    // The relevance range (minimum, maximum) has no element class of its own.
                    reader.ReadBytes(2 * 4);
                    return new UnknownRuleElementData(identifier);
                case 0xEE: case 0x214:
                    string accountName = ReadString(reader, true);
                    return new ThroughAccountRuleElementData(identifier, accountName, ReadString(reader, false));
                case 0xEF:
                    return new OnThisComputerOnlyRuleElementData(identifier) { Guid = new Guid(reader.ReadBytes(16)) };
                case 0xF0: case 0x215:
                    FlatEntry addressBook = ReadFlatEntry(reader);
                    return new SenderInSpecifiedAddressBookRuleElementData(identifier, addressBook, ReadString(reader, true));
                case 0xF3:
                    return new AlertRuleElementData(identifier, ReadString(reader, true));
                case 0x12C: case 0x139:
                    return ReadMoveToFolder(reader, identifier);
                case 0x12F: case 0x136: case 0x149:
                    return new PathRuleElementData(identifier, ReadString(reader, unicode));
                case 0x130:
                    return new DisplayMessageInNewItemAlertWindowRuleElementData(identifier, ReadString(reader, unicode));
                case 0x131:
                    uint days = reader.ReadUInt32();
                    var flag = new FlagRuleElementData(identifier, ReadString(reader, unicode)) { Days = days };
                    // A value of unknown meaning.
                    reader.ReadUInt32();
                    return flag;
                case 0x13E:
                    return new DeferDeliveryRuleElementData(identifier) { Minutes = reader.ReadUInt32() };
                case 0x13F:
                    return new PeformCustomActionRuleElementData(identifier)
                    {
                        Location = ReadString(reader, unicode),
                        Name = ReadString(reader, unicode),
                        Options = ReadString(reader, unicode),
                        ActionValue = ReadString(reader, unicode)
                    };
                case 0x145:
                    return new AddToRelevanceRuleElementData(identifier) { Number = reader.ReadUInt32() };
                case 0x146:
                    FlatEntry message = ReadFlatEntry(reader);
                    return new AutomaticReplyRuleElementData(identifier, message, ReadString(reader, true));
                case 0x14B:
                    string scriptName = ReadString(reader, true);
                    return new RunScriptRuleElementData(identifier, scriptName, ReadString(reader, true));
                case 0x151:
                    uint followUp = reader.ReadUInt32();
                    return new FlagForFollowUpRuleElementData(identifier, ReadString(reader, true)) { FollowUp = followUp };
                case 0x153:
                    var policyGuid = new Guid(reader.ReadBytes(16));
                    return new ApplyRetentionPolicyRuleElementData(identifier, ReadString(reader, true)) { Guid = policyGuid };
                default:
                    return null;
            }
        }

        private static IEnumerable<string> SplitList(string value)
        {
            return value.Length == 0 ? new string[0] : value.Split(';');
        }

        /// <summary>
        /// A string: its length in characters in one byte, or 0xFF and the length in two bytes;
        /// then the characters, two bytes each when <paramref name="wide"/>.
        /// </summary>
        private static string ReadString(BinaryReader reader, bool wide)
        {
            int length = reader.ReadByte();
            if (length == 0xFF)
            {
                length = reader.ReadUInt16();
            }

            return wide
                ? Encoding.Unicode.GetString(reader.ReadBytes(length * 2))
                : Encoding.Default.GetString(reader.ReadBytes(length));
        }

        private static FlatEntry ReadFlatEntry(BinaryReader reader)
        {
            uint size = reader.ReadUInt32();
            return new FlatEntry(reader.ReadBytes((int)size)) { Size = size };
        }

        private MoveToFolderRuleElementData ReadMoveToFolder(BinaryReader reader, uint identifier)
        {
            byte[] folder = ReadFlatEntry(reader).EntryId;
            byte[] store = ReadFlatEntry(reader).EntryId;
            string folderName = ReadString(reader, unicode);

            var data = new MoveToFolderRuleElementData(identifier, ReadFolderEntryId(folder), ReadStoreEntryId(store), folderName);
            if (hasSignature)
            {
                data.SecondaryUserStore = reader.ReadUInt32() != 0;
            }

            return data;
        }

        /// <summary>
        /// A folder entry identifier: flags (4), provider UID (16), then in a server folder's
        /// identifier the folder type (2), database GUID (16) and global counter (6).
        /// </summary>
        private static FolderEntryId ReadFolderEntryId(byte[] entryId)
        {
            if (entryId.Length >= 44)
            {
                return new FolderEntryId(Slice(entryId, 4, 16), Slice(entryId, 38, 6))
                {
                    FolderType = BitConverter.ToUInt16(entryId, 20),
                    DatabaseGuid = new Guid(Slice(entryId, 22, 16))
                };
            }

            if (entryId.Length >= 20)
            {
                return new FolderEntryId(Slice(entryId, 4, 16), Slice(entryId, 20, entryId.Length - 20));
            }

            return new FolderEntryId(new byte[0], entryId);
        }

        /// <summary>
        /// A wrapped store entry identifier: flags (4), provider UID (16), version (1), flag (1),
        /// DLL name (14), wrapped flags (4), wrapped provider UID (16), wrapped type (4), then the
        /// server's short name and the mailbox DN as zero-terminated strings.
        /// </summary>
        private static StoreObjectEntryId ReadStoreEntryId(byte[] entryId)
        {
            if (entryId.Length < 60)
            {
                return new StoreObjectEntryId(new byte[0], new byte[0], null, null);
            }

            int position = 60;
            string serverShortName = ReadZeroTerminated(entryId, ref position);
            string mailboxDn = ReadZeroTerminated(entryId, ref position);
            return new StoreObjectEntryId(Slice(entryId, 40, 16), Slice(entryId, 56, 4), serverShortName, mailboxDn);
        }

        private static string ReadZeroTerminated(byte[] data, ref int position)
        {
            int start = position;
            while (position < data.Length && data[position] != 0)
            {
                position++;
            }

            string value = Encoding.ASCII.GetString(data, start, position - start);
            position++;
            return value;
        }

        private static byte[] Slice(byte[] data, int offset, int length)
        {
            var result = new byte[length];
            Buffer.BlockCopy(data, offset, result, 0, length);
            return result;
        }

        private DocumentProperty ReadDocumentProperty(BinaryReader reader)
        {
            var property = new DocumentProperty();
            property.Field = ReadString(reader, unicode);
            property.Tag = reader.ReadUInt32();
            property.StringMatchType = reader.ReadUInt32();
            property.StringValue = ReadString(reader, unicode);
            property.NumberMatchType = reader.ReadUInt32();
            property.NumberValue1 = reader.ReadInt32();
            property.NumberValue2 = reader.ReadInt32();
            property.BooleanMatchType = reader.ReadUInt32();
            // A value of unknown meaning.
            reader.ReadUInt32();
            property.DateMatchType = reader.ReadUInt32();
            // The date: status (4) and OLE automation date (8).
            property.DateValue = reader.ReadBytes(12);
            // A value of unknown meaning.
            reader.ReadUInt32();
            return property;
        }

        /// <summary>
        /// A recipient: its type, the number of properties and the size of the block that holds
        /// the property headers (16 bytes each, as MAPI's SPropValue) and their variable values,
        /// which the headers point at by their offset in the block.
        /// </summary>
        private static PropertyValueArray ReadPropertyValueArray(BinaryReader reader)
        {
            uint recipientType = reader.ReadUInt32();
            uint propertyCount = reader.ReadUInt32();
            uint size = reader.ReadUInt32();

            var array = new PropertyValueArray(reader.ReadBytes((int)size)) { RecipientType = recipientType };
            byte[] data = array.Data;

            for (int i = 0; i < propertyCount && (i + 1) * 16 <= data.Length; i++)
            {
                int offset = i * 16;
                var header = new PropertyHeader
                {
                    DataType = BitConverter.ToUInt16(data, offset),
                    Id = BitConverter.ToUInt16(data, offset + 2),
                    Data1 = BitConverter.ToUInt32(data, offset + 4),
                    Data2 = BitConverter.ToUInt32(data, offset + 8),
                    Data3 = BitConverter.ToUInt32(data, offset + 12)
                };
                array.Headers.Add(header);

                switch (header.Id)
                {
                    case 0x3001:
                        array.DisplayName = GetString(data, header);
                        break;
                    case 0x3002:
                        array.AddressType = GetString(data, header);
                        break;
                    case 0x3003:
                        array.EmailAddress = GetString(data, header);
                        break;
                    case 0x3A13:
                        array.OriginalDisplayName = GetString(data, header);
                        break;
                    case 0x0FFF:
                        array.EntryId = GetBinary(data, header);
                        break;
                    case 0x300B:
                        array.SearchKey = GetBinary(data, header);
                        break;
                    case 0x3D01:
                        array.AbProviders = GetBinary(data, header);
                        break;
                    case 0x0FFE:
                        array.ObjectType = header.Data2;
                        break;
                    case 0x3900:
                        array.DisplayType = header.Data2;
                        break;
                }

                // PT_ERROR
                if (header.DataType == 0x000A)
                {
                    array.ErrorCode = header.Data2;
                }
            }

            return array;
        }

        /// <summary>
        /// A zero-terminated string value at the block offset in Data2: UTF-16 for PT_UNICODE,
        /// single byte for PT_STRING8; null for another type or an offset outside the block.
        /// </summary>
        private static string GetString(byte[] data, PropertyHeader header)
        {
            if (header.Data2 >= data.Length)
            {
                return null;
            }

            int start = (int)header.Data2;
            int end = start;
            if (header.DataType == 0x001F)
            {
                while (end + 1 < data.Length && (data[end] != 0 || data[end + 1] != 0))
                {
                    end += 2;
                }

                return Encoding.Unicode.GetString(data, start, end - start);
            }

            if (header.DataType == 0x001E)
            {
                while (end < data.Length && data[end] != 0)
                {
                    end++;
                }

                return Encoding.Default.GetString(data, start, end - start);
            }

            return null;
        }

        /// <summary>
        /// A PT_BINARY value: its byte count in Data2 and its block offset in Data3 (SBinary's
        /// order); null where it does not fit in the block.
        /// </summary>
        private static byte[] GetBinary(byte[] data, PropertyHeader header)
        {
            if (header.DataType != 0x0102 || (long)header.Data3 + header.Data2 > data.Length)
            {
                return null;
            }

            return Slice(data, (int)header.Data3, (int)header.Data2);
        }
    }
}
