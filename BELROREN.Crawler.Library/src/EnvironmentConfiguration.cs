/*
 * Persists environment identifiers and paths in a file that stays open for the object's lifetime,
 * so later Save calls rewrite the same file in place through the held stream.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace BELROREN.Crawler.Library
{
   public class EnvironmentConfiguration
   {
      public int? ApplicationId { get; set; }

      public int? ComputerId { get; set; }

      public Guid? ApplicationGuid { get; set; }

      public Guid? ComputerGuid { get; set; }

      public DateTime Created { get; set; }

      public string Path { get; set; }

      public string StoragePath { get; set; }

      public DateTime Modified { get; set; }

      /// <summary>
      /// Holds the open file handle used by Save; the attribute keeps it out of the serialized
      /// data.
      /// </summary>
      [IgnoreDataMember]
      public FileStream FileStream { get; set; }

      public void Save()
      {
         // don't write past the end of the file, this would fill the file with emptyness
         FileStream.Position = 0;

         // there might be stuff there already, wipe it off
         FileStream.SetLength(0);

         // Requires FileStream to be set, as CreateOrOpen does; Modified is not changed here.
         Serialization2.ToStream(this, FileStream);
      }

      public static EnvironmentConfiguration CreateOrOpen(string filename)
      {

         if (File.Exists(filename))
         {
            // FileShare.Read lets others read but not write the file while this stream is held;
            // the stream stays open because Save reuses it.
            var stream = new FileStream(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
            var environmentConfiguration = Serialization2.FromStream<EnvironmentConfiguration>(stream);
            environmentConfiguration.FileStream = stream;
            return environmentConfiguration;
         }

         // Creates the file, truncating any that appeared meanwhile, and writes the defaults at
         // once so a later CreateOrOpen finds a readable file.
         var instream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
         var newEnvironmentConfiguration = new EnvironmentConfiguration()
                                              {
                                                  ApplicationGuid = null,
                                                  ComputerGuid = null,
                                                  Created = DateTime.Now,
                                                  Modified = DateTime.Now,
                                                  FileStream = instream
                                              };

         Serialization2.ToStream(newEnvironmentConfiguration, instream);

         return newEnvironmentConfiguration;
      }
   }
}
