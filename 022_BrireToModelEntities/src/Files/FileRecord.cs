/*
 * Stores metadata for a file: Guid id, name, size, content type, location string, optional
 * external id, and UTC creation and modification times. All construction goes through the private
 * constructor, which validates the inputs. The public constructor supplies a fresh Guid, and Clone
 * supplies one chosen by the caller. SetFileSize is the only mutator.
 */
using System;
using EnsureThat;

namespace BrireTo.Model.Entities.Files
{
    public class FileRecord
    {
        public FileRecord(string name, long size, string contentType, Uri location, string externalId = null)
            : this(Guid.NewGuid(), name, size, contentType, location, externalId)
        {
        }

        protected FileRecord()
        {
            // For EF
        }

        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public long Size { get; private set; }
        public string ContentType { get; private set; }
        public string Location { get; private set; }
        /// <summary>
        /// Parses Location anew on every read, returning a new Uri each time.
        /// </summary>
        public Uri LocationUri => new Uri(Location);
        public string ExternalId { get; private set; }
        public DateTime CreatedDate { get; private set; }
        public DateTime ModifiedDate { get; private set; }

        private FileRecord(
            Guid fileRecordId,
            string name,
            long size,
            string contentType,
            Uri location,
            string externalId = null
        )
        {
            EnsureArg.IsNotDefault(fileRecordId);
            EnsureArg.IsNotNullOrWhiteSpace(name);
            EnsureArg.IsGt(size, 0);
            EnsureArg.IsNotNullOrWhiteSpace(contentType);
            EnsureArg.IsNotNull(location);

            Id = fileRecordId;
            Name = name;
            Size = size;
            // Stores the Uri's original text exactly as given, not a normalized form.
            Location = location.OriginalString;
            ContentType = contentType;
            ExternalId = externalId;
            CreatedDate = DateTime.UtcNow;
            ModifiedDate = DateTime.UtcNow;
        }

        /// <summary>
        /// The copy gets the given id and fresh timestamps, and it drops ExternalId.
        /// </summary>
        public FileRecord Clone(Guid fileRecordId)
        {
            EnsureArg.IsNotDefault(fileRecordId);

            return new FileRecord(fileRecordId, Name, Size, ContentType, LocationUri, null);
        }

        /// <summary>
        /// Setting the same size again leaves ModifiedDate unchanged. A size of zero or less
        /// throws.
        /// </summary>
        public void SetFileSize(long size)
        {
            EnsureArg.IsGt(size, 0);

            if (Size != size)
            {
                Size = size;
                ModifiedDate = DateTime.UtcNow;
            }
        }
    }
}
