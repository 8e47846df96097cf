/*
 * Saves rule lists, an event log and a process snapshot as files under a Data folder, and reads
 * them back. Rules and snapshots make the same round trip: binary serialisation, encryption to a
 * Base64 string through the shared CryptEncryptHelper, then the string is written as UTF-16 bytes.
 * The readers undo this by reading the file as Unicode text and decrypting it. The event log is
 * read as raw bytes and handed to EventEntryConverter with no decryption here. Readers swallow
 * failures and return empty or partial collections, while writers report file errors as false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MinoNix.Security.Cryptography;
using MinoNix.Serialisation;

namespace MinoNix.Hip.Workstation.Framework
{
  public class DataAccessAdapter
  {
    private CryptEncryptHelper _cryptEncryptHelper;
    private object _sync = new object();
    public DataAccessAdapter()
    {
    }
    public CryptEncryptHelper CryptEncryptHelper
    {
      get
      {
        // Created on first use with fixed arguments, and every read and write in this class then
        // goes through this one instance.
        if (_cryptEncryptHelper == null)
          _cryptEncryptHelper = new CryptEncryptHelper(true, HashAlgorithmString.SHA1, EncryptionKeySizeInBits.KeySize256);
        return _cryptEncryptHelper;
      }
    }
    /// <summary>
    /// Keys the stored rules by Id. If the file is missing or cannot be decrypted or deserialised,
    /// an empty list is returned. A duplicate Id makes SortedList.Add throw, so only the items
    /// added before it come back.
    /// </summary>
    public SortedList<ulong, T> GetRules<T>() where T: RuleEntry 
    {
      SortedList<ulong, T> returnList = new SortedList<ulong,T>();

      try
      {
        string fileName = FileNameRuleEntry.GetFileName<T>();
        using (StreamReader reader = new StreamReader(fileName, System.Text.Encoding.Unicode))
        {
          string stringContainingEncryptedBytes = reader.ReadToEnd();
          byte[] bytes = CryptEncryptHelper.DecryptBase64StringToByteArray(stringContainingEncryptedBytes);
    
          IList<T> itemsDeserialised = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<IList<T>>(bytes);
          if (itemsDeserialised != null)
          {
            ulong lastId = 0;
            foreach (T item in itemsDeserialised)
            {
              returnList.Add(item.Id, item);
              // Keeps the largest Id seen. For example, Ids 3, 9, 5 leave lastId at 9, so the
              // next-id source continues after 9.
              if (item.Id >= lastId)
                lastId = item.Id;
              
            }
            // Reached only when every item was added, so a failed load leaves the last Id
            // unchanged.
            RuleEntryNextId<T>.Instance.SetLastId(lastId);
          }
        }
      }
      catch {
      }
      return returnList;
    }
    
    /// <summary>
    /// Rehashing, serialisation and encryption run outside the try block, so their exceptions reach
    /// the caller instead of returning false.
    /// </summary>
    public bool SubmitRules<T>(IList<T> rules, bool rehashAllRules) where T: RuleEntry 
    {
      bool result = true;
      if (rehashAllRules && rules != null)
        foreach (T data in rules)
        {
          data.Rehash();
        }
      
      byte[] bytesUnencrypted = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(rules);
      string encryptedString = CryptEncryptHelper.EncryptByteArrayToBase64String(bytesUnencrypted);
      UnicodeEncoding unicodeEncoding=
          new UnicodeEncoding();
      // Written as UTF-16 to match the Encoding.Unicode reader in GetRules.
      byte[] bytes=unicodeEncoding.GetBytes(encryptedString);
      if (bytes == null)
        return false;

      try
      {
        string fileName = FileNameRuleEntry.GetFileName<T>();
        // FileMode.Create truncates any existing file, so the whole list replaces the previous
        // contents.
        using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
          {
            stream.Write(bytes, 0, bytes.Length);
          }
      }
      catch {
        result = false;
      }
      return result;
    }
    /// <summary>
    /// Creating the folder is best effort. If it fails, the later file access reports the problem
    /// to the caller.
    /// </summary>
    private string GetEventLogFileName()
    {
        string path = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
        DirectoryInfo outputDirectory = new DirectoryInfo(path);
        try
        {
            if (!outputDirectory.Exists)
                outputDirectory.Create();
        }
        catch (System.Exception) { }

        // With a base directory of C:\App\ this yields C:\App\Data\eventlog.bin.
        return string.Format("{0}eventlog.bin", path);
    }
    private string GetProcessSnapshotFileName()
    {
        string path = AppDomain.CurrentDomain.BaseDirectory + "Data\\";
        DirectoryInfo outputDirectory = new DirectoryInfo(path);
        try
        {
            if (!outputDirectory.Exists)
                outputDirectory.Create();
        }
        catch (System.Exception) { }

        return string.Format("{0}snapshot.bin", path);
    }
    public List<EventEntry> GetEventLogForMachine(string computerName)
    {
      List<EventEntry> returnList = new List<EventEntry>();
      try
      {
        string fileName = this.GetEventLogFileName();
        if (string.IsNullOrEmpty(fileName)) return returnList; 
        FileInfo fileInfo = new FileInfo(fileName);

        if (!fileInfo.Exists) return returnList;
        byte[] bytes = null;

        // These sharing flags let the file be read while another process still has it open for
        // writing or deleting.
        using (FileStream reader = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
        {
            reader.Seek(0, SeekOrigin.Begin);
            reader.Position = 0;
            // An empty file leaves bytes null, so an empty list is returned.
            if (reader.Position < reader.Length)
            {
                bytes = new byte[reader.Length];
                reader.Read(bytes, 0, (int)reader.Length);
            }
        }
        if (bytes != null)
        {
            // Any exception from the conversion is caught below and replaced with an empty list.
            EventEntriesHolder itemsDeserialised = EventEntryConverter.BuildFrom(bytes);
            returnList = itemsDeserialised.Entries;
            itemsDeserialised = null;
        }
      }
      catch
      {
        returnList = new List<EventEntry>();
      }
      return returnList;
    }
    /// <summary>
    /// Returns true whenever Delete does not throw. FileInfo.Delete does not throw for a file that
    /// does not exist, so a missing log also gives true.
    /// </summary>
    public bool DeleteLog()
    {
      bool result = false;
      FileInfo fileInfo = new FileInfo(this.GetEventLogFileName());
      try
      {
        fileInfo.Delete();
        result = true;
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Follows the same decrypt-then-deserialise path as GetRules, returning an empty list on any
    /// failure.
    /// </summary>
    public SortableBindingList<AnalysedProcessItem> GetProcessSnapshot()
    {
      SortableBindingList<AnalysedProcessItem> returnList = new SortableBindingList<AnalysedProcessItem>();

      try
      {
        string fileName = this.GetProcessSnapshotFileName();
        using (StreamReader reader = new StreamReader(fileName, Encoding.Unicode))
        {
          string stringContainingEncryptedBytes = reader.ReadToEnd();
          byte[] bytes = CryptEncryptHelper.DecryptBase64StringToByteArray(stringContainingEncryptedBytes);

          SortableBindingList<AnalysedProcessItem> itemsDeserialised = SerialisationUtil.DeserialiseFromByteArrayUsingBinaryFormatter<SortableBindingList<AnalysedProcessItem>>(bytes);
          if (itemsDeserialised != null)
          {
            returnList = itemsDeserialised;
          }
        }
      }
      catch
      {
      }
      return returnList;
    }

    /// <summary>
    /// Follows the same path as SubmitRules without rehashing, and replaces snapshot.bin on every
    /// call.
    /// </summary>
    public bool SubmitProcessSnapshot(SortableBindingList<AnalysedProcessItem> snapshot)
    {
      bool result = true;
      byte[] bytesUnencrypted = SerialisationUtil.SerialiseToByteArrayUsingBinaryFormatter(snapshot);
      string encryptedString = CryptEncryptHelper.EncryptByteArrayToBase64String(bytesUnencrypted);
      UnicodeEncoding unicodeEncoding =
          new UnicodeEncoding();
      byte[] bytes = unicodeEncoding.GetBytes(encryptedString);
      if (bytes == null)
        return false;

      try
      {
        string fileName = this.GetProcessSnapshotFileName();
        using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
        {
          stream.Write(bytes, 0, bytes.Length);
        }
      }
      catch
      {
        result = false;
      }
      return result;
    }
  }
}
