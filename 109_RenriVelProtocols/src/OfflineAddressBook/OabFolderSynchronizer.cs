/*
 * Downloads the offline address lists described by the server's oab.xml and keeps one local .oab
 * file per list, named after the list id; OabContactSynchronizer later reads these files.
 * GetFolderList authenticates, parses each OAL entry and compares the version in the local file's
 * header with the newest full version announced. It then applies the chain of diffs through
 * ApplyPatch or, when that is not possible or fails, downloads the full file and expands it with
 * UncompressLzx. Both decoders size their LZX window with GetHighestBit. Every list becomes a
 * read-only contact folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Importers.Mapi;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.OfflineAddressBook
{
	internal class OabFolderSynchronizer : FolderSynchronizer
	{
		public OabFolderSynchronizer(OabAccount account)
			: base(account, FolderType.Contact)
		{
		}

		protected override Command CreateRequestCommand(System.Action<WorkerStatus, System.Threading.CancellationToken> action, System.Threading.CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new OabGenericCommand((OabAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		protected override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the zero-based index of the highest set bit by halving the search range, or -1
		/// for zero. For 0x10000 the 16-bit test shifts n down to 1 and adds 16, the remaining
		/// tests fail, and the result is 16.
		/// </summary>
		static int GetHighestBit(ulong n)
		{
			int r = 0;
			if ((n == 0U)) return -1;
			if ((n & ~(0xFFFFFFFFUL)) != 0U) 
			{
				n = (n >> 32);
				r = (r + 32);
			}
			if ((n & 0xFFFF0000U) != 0U) 
			{
				n = (n >> 16);
				r = (r + 16);
			}
			if ((n & 0xFF00U) != 0U) 
			{
				n = (n >> 8);
				r = (r + 8);
			}
			if ((n & 240U) != 0U) 
			{
				n = (n >> 4);
				r = (r + 4);
			}
			if ((n & 12U) != 0U) 
			{
				n = (n >> 2);
				r = (r + 2);
			}
			if ((n & 2U) != 0U) 
			{
				n = (n >> 1);
				r = (r + 1);
			}
			return r;
		}

		/// <summary>
		/// Builds the path of a list's local file and throws InvalidDataException when the id would
		/// resolve outside basePath, as an id of ..\x does. The base gets a trailing separator so
		/// that a sibling folder whose name merely starts with the base name fails the StartsWith
		/// test.
		/// </summary>
		static string GetOabFileName(string basePath, string set)
		{
			string fileName = Path.Combine(basePath, set + ".oab");
			string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
			if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseFull += Path.DirectorySeparatorChar;
			}
			if (!Path.GetFullPath(fileName).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidDataException();
			}
			return fileName;
		}

		static void ApplyPatch(Stream patchFile, Stream referenceFile, Stream outputFile)
		{
			// Patch layout as read here: a seven-value header whose fifth value is the total
			// output size, then blocks of patch length, output size, reference size and an unused
			// value, each followed by its patch bytes. Reference bytes are consumed from the start
			// of the reference file, block by block in order.
			using (var pfr = new BinaryReader(patchFile))
			using (var rfr = new BinaryReader(referenceFile))
			{
				pfr.ReadUInt32();
				pfr.ReadUInt32();
				pfr.ReadUInt32();
				pfr.ReadUInt32();
				uint remainingTargetSize = pfr.ReadUInt32();
				pfr.ReadUInt32();
				pfr.ReadUInt32();
				while (remainingTargetSize > 0)
				{
					uint patchLength = pfr.ReadUInt32();
					uint targetSize = pfr.ReadUInt32();
					uint referenceSize = pfr.ReadUInt32();
					pfr.ReadUInt32();
					// The window must cover the reference data rounded up to 32 KB plus the
					// block's output. With reference 40000 and output 100000, 65536 + 100000 - 1 =
					// 165535, whose highest bit is 17, so the window is 18; the result is then
					// held between 17 and 25.
					int patchWindow = GetHighestBit(((referenceSize + 32767UL) & ~((ulong)32767)) + targetSize - 1) + 1;
					if (patchWindow < 17)
					{
						patchWindow = 17;
					}
					else if (patchWindow > 25)
					{
						patchWindow = 25;
					}
					var lzx = new Microsoft.Xna.Framework.LzxDecoder(patchWindow);
					// Reference data larger than the window cannot be loaded into the decoder, so
					// the patch is rejected.
					if (referenceSize > 1 << patchWindow)
					{
						throw new InvalidDataException();
					}
					lzx.SetReferenceData(rfr.ReadBytes((int)referenceSize));
					// A nonzero result from the decoder marks a corrupt block.
					if (lzx.Decompress(patchFile, (int)patchLength, outputFile, (int)targetSize) != 0)
					{
						throw new InvalidDataException();
					}
					remainingTargetSize -= targetSize;
				}
			}
		}

		static void UncompressLzx(Stream fullFile, Stream outputFile)
		{
			// Full-file layout as read here: a four-value header whose third value is the largest
			// block size and whose fourth is the total output size, then blocks of type,
			// compressed length, output size and an unused value. Type 0 is stored data copied
			// through a buffer of the largest block size, type 1 is LZX data, and any other type
			// is rejected.
			using (var fr = new BinaryReader(fullFile))
			{
				fr.ReadUInt32();
				fr.ReadUInt32();
				uint targetSize = fr.ReadUInt32();
				uint remainingTargetSize = fr.ReadUInt32();
				byte[] unchangedBuffer = new byte[targetSize];
				while (remainingTargetSize > 0)
				{
					uint partType = fr.ReadUInt32();
					uint patchLength = fr.ReadUInt32();
					uint targetSize2 = fr.ReadUInt32();
					fr.ReadUInt32();
					if (partType == 0)
					{
						fr.Read(unchangedBuffer, 0, (int)targetSize2);
						outputFile.Write(unchangedBuffer, 0, (int)targetSize2);
						remainingTargetSize -= targetSize2;
					}
					else if (partType == 1)
					{
						// A 32768-byte block gives a highest bit of 14 for 32767, so the window is
						// 15, which is then raised to the minimum of 17.
						int patchWindow = GetHighestBit(targetSize2 - 1UL) + 1;
						if (patchWindow < 17)
						{
							patchWindow = 17;
						}
						else if (patchWindow > 25)
						{
							patchWindow = 25;
						}
						var lzx = new Microsoft.Xna.Framework.LzxDecoder(patchWindow);
						if (lzx.Decompress(fr.BaseStream, (int)patchLength, outputFile, (int)targetSize2) != 0)
						{
							throw new InvalidDataException();
						}
						remainingTargetSize -= targetSize2;
					}
					else
					{
						throw new InvalidDataException();
					}
				}
			}
		}

		protected override RenriVel.Storage.Application.Folder[] GetFolderList(RenriVel.Storage.Application.Folder homeFolder, System.Threading.CancellationToken cancellationToken)
		{
			var list = new List<RenriVel.Storage.Application.Folder>();
			// oab.xml and every file it lists are resolved relative to this configured server URI.
			var uri = new System.Uri(((OabAccount)account).OabConfiguration.Server);
			System.Net.ICredentials creds;
			if (AccountUtils.IsSingleSignOnAccount(account))
			{
				creds = AccountUtils.GetSingleSignOnCredentials();
			}
			else
			{
				// The same user name and password are offered for four authentication schemes at
				// the server root. For an http server they are also offered at the https address
				// with the same host and port.
				NetworkCredential ncred = new NetworkCredential(account.Credentials.UserName, account.Credentials.Password);
				CredentialCache ccred = new CredentialCache();
				System.Uri server = new System.Uri(uri, "/");
				ccred.Add(server, "Basic", ncred);
				ccred.Add(server, "Digest", ncred);
				ccred.Add(server, "Negotiate", ncred);
				ccred.Add(server, "NTLM", ncred);
				if (server.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase))
				{
					server = new UriBuilder("https", server.Host, server.Port).Uri;
					ccred.Add(server, "Basic", ncred);
					ccred.Add(server, "Digest", ncred);
					ccred.Add(server, "Negotiate", ncred);
					ccred.Add(server, "NTLM", ncred);
				}
				creds = ccred;
			}
			var request = WebRequest.Create(new System.Uri(uri, "oab.xml"));
			request.PreAuthenticate = true;
			request.Credentials = creds;
			var result = request.BeginGetResponse(null, null);
			// Index 1 means the cancellation token fired before the response arrived; the pending
			// request is aborted before CommandAbortedException is raised.
			if (WaitHandle.WaitAny(new WaitHandle[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
			{
				request.Abort();
				throw new CommandAbortedException();
			}
			using (var response = request.EndGetResponse(result))
			using (var rstream = response.GetResponseStream())
			using (var reader = XmlReader.Create(rstream, new XmlReaderSettings { IgnoreWhitespace = true }))
			{
				reader.ReadStartElement("OAB");
				while (reader.IsStartElement("OAL"))
				{
					int currentVersion = -1;
					int maxVersion = 0;
					int currentDiff = 0;
					int fullSize = -1;
					string fullFileName = null;
					Dictionary<int, string> diffNames = new Dictionary<int, string>();
					int totalDiffSize = 0;
					// Backslashes are removed from the list name, which becomes the folder display
					// name; the id names both the local file and the folder.
					string fullName = reader.GetAttribute("name").Replace("\\", "");
					string set = reader.GetAttribute("id");
					reader.ReadStartElement("OAL");
					string fileName = GetOabFileName(account.ItemRepositories.Path, set);
					// The local version stays -1 when the file is missing, unreadable or
					// malformed. That rules out diffs and leads to a full download.
					if (File.Exists(fileName))
					{
						try
						{
							using (var localFile = new OabReader(File.OpenRead(fileName)))
							{
								foreach (MapiProperty property in localFile.ReadHeader())
								{
									if (property.Id == 0x6801 && property.Type == MapiPropertyDataType.Long)
									{
										currentVersion = (int)(uint)property.Value;
									}
								}
							}
						}
						catch (System.IO.IOException) { }
						catch (System.IO.InvalidDataException) { }
					}

					while (reader.NodeType == XmlNodeType.Element)
					{
						switch (reader.Name)
						{
							case "Full":
								// Only entries with ver 32 are used; Full supplies the newest
								// sequence number, its size and its file name.
								if (reader.GetAttribute("ver") == "32") 
								{
									maxVersion = int.Parse(reader.GetAttribute("seq"));
									fullSize = int.Parse(reader.GetAttribute("size"));
									fullFileName = reader.ReadElementContentAsString();
								}
								else
								{
									reader.Skip();
								}
								break;
							case "Diff":
								if (reader.GetAttribute("ver") == "32")
								{
									currentDiff = int.Parse(reader.GetAttribute("seq"));
									// Diffs at or below the local version are already contained in
									// the file, so only newer ones are added to the size total and
									// recorded by sequence number.
									if (currentDiff > currentVersion)
									{
										totalDiffSize += int.Parse(reader.GetAttribute("size"));
										diffNames[currentDiff] = reader.ReadElementContentAsString();
									}
									else
									{
										reader.Skip();
									}
								}
								else
								{
									reader.Skip();
								}
								break;
							default:
								reader.Skip();
								break;
						}
					}
					reader.ReadEndElement();

					// Nothing is fetched when the local version equals the announced one.
					if (currentVersion != maxVersion)
					{
						bool success = true;
						// Diffs are used only when their combined size is below the full file's
						// size, the local version is known and older, and no sequence number is
						// missing. With local 5 and newest 8 the range checked is 6, 7, 8.
						if (totalDiffSize < fullSize
							&& currentVersion != -1
							&& currentVersion < maxVersion
							&& System.Linq.Enumerable.Range(currentVersion + 1, maxVersion - currentVersion).All(v => diffNames.ContainsKey(v)))
						{
							try
							{
								foreach (var version in System.Linq.Enumerable.Range(currentVersion + 1, maxVersion - currentVersion))
								{
									request = WebRequest.Create(new System.Uri(uri, diffNames[version]));
									request.PreAuthenticate = true;
									request.Credentials = creds;
									result = request.BeginGetResponse(null, null);
									if (WaitHandle.WaitAny(new WaitHandle[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
									{
										request.Abort();
										throw new CommandAbortedException();
									}
									using (var diffResponse = request.EndGetResponse(result))
									{
										// Each diff writes a new .oab-N file from the current
										// local file, which then replaces the local file, so the
										// next diff patches the previous result.
										string patchFileName = Path.ChangeExtension(fileName, ".oab-" + version);
										using (var outputFile = File.OpenWrite(patchFileName))
										using (var inputFile = File.OpenRead(fileName))
										{
											ApplyPatch(diffResponse.GetResponseStream(), inputFile, outputFile);
										}
										File.Delete(fileName);
										File.Move(patchFileName, fileName);
									}
								}
								// Reached only after every diff has been applied, and clearing
								// success skips the full download. Any caught exception leaves
								// success true, so a failed chain falls back to the full file.
								success = false;
							}
							catch (System.IO.IOException) { }
							catch (System.Net.WebException) { }
							catch (System.IO.InvalidDataException) { }
							catch (System.OutOfMemoryException) { }
						}
						// fullFileName is null when no ver 32 Full entry was listed, and then
						// nothing is downloaded.
						if (success && fullFileName != null)
						{
							request = WebRequest.Create(new System.Uri(uri, fullFileName));
							request.PreAuthenticate = true;
							request.Credentials = creds;
							result = request.BeginGetResponse(null, null);
							if (WaitHandle.WaitAny(new WaitHandle[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
							{
								request.Abort();
								throw new CommandAbortedException();
							}
							using (var response2 = request.EndGetResponse(result))
							using (var outputFile = File.OpenWrite(fileName))
							{
								UncompressLzx(response2.GetResponseStream(), outputFile);
							}
						}
					}

					var folder = new RenriVel.Storage.Application.Folder(account, RenriVel.Storage.Application.FolderType.Contact, set);
					folder.dataObject.Properties["displayName"] = fullName;
					folder.dataObject.UniqueId = set;
					folder.dataObject.VersionId = null;
					list.Add(folder);
				}
			}
			((OabAccount)account).OabConfiguration.FirstUse = false;
			// FirstUse is cleared just above only once every list has been processed without an
			// exception; OabGenericCommand reads it to decide whether a server error takes the
			// account offline.
			return list.ToArray();
		}

		/// <summary>
		/// Address lists come from the server only, so folder deletion and upload are rejected.
		/// </summary>
		protected override void Delete(FolderDeleteContext deleteContext, RenriVel.Storage.Application.Folder folder, System.Threading.CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		protected override void Upload(FolderUploadContext uploadContext, RenriVel.Storage.Application.Folder folder, System.Threading.CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}
	}
}
