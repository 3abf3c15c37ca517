/*
 * Keeps one lazily created repository per kind of stored data, each built on first access around a
 * single shared Compactor and cached in a static field for later calls. Every repository field has
 * its own lock object, so creating or disposing one kind never blocks callers of another. Unload
 * sets a flag, disposes and clears each cached repository under its own lock, and stops the
 * compactor last. After that every repository getter throws, while the Compactor property still
 * returns the stopped instance.
 */
using System;
using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data.SQLite;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.TimeZone.Data;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Provides access to the <see cref="IRepository{T}"/> instances 
    /// that are implemented using SQLite.
    /// </summary>
    internal static class RepositoryFactory
    {
        /// <summary>
        /// Created eagerly with the class and passed to every repository constructor below, so all
        /// repositories share this one instance; it is never replaced, only stopped by Unload.
        /// </summary>
        private static Compactor compactor = new Compactor();

        /// <summary>
        /// Each repository field is read and written only while holding the lock object declared
        /// just after it, which makes the check-then-create in its getter atomic.
        /// </summary>
        private static IFolderRepository folderRepository;
        private static object folderRepositoryLock = new object();

        private static IMailRepository mailRepository;
        private static object mailRepositoryLock = new object();

        private static IScheduleRepository eventRepository;
        private static object eventRepositoryLock = new object();

        private static IScheduleRepository taskRepository;
        private static object taskRepositoryLock = new object();

        private static IContactRepository contactRepository;
        private static object contactRepositoryLock = new object();

        private static IIMMessageRepository imMessageRepository;
        private static object imMessageRepositoryLock = new object();

        private static ITimeZoneRepository timeZoneRepository;
        private static object timeZoneRepositoryLock = new object();

        private static IAttachmentRepository attachmentRepository;
        private static object attachmentRepositoryLock = new object();

        private static ICertificateRepository certificateRepository;
        private static object certificateRepositoryLock = new object();

        private static ISecurityProfileRepository securityProfileRepository;
        private static object securityProfileRepositoryLock = new object();

        private static IPrivacyListRepository privacyListRepository;
        private static object privacyListRepositoryLock = new object();

        private static ICategoryRepository categoryRepository;
        private static object categoryRepositoryLock = new object();

        /// <summary>
        /// Only ever set to true within this class, so once Unload has run no getter can hand out a
        /// repository again.
        /// </summary>
        private static bool unloading = false;

        /// <summary>
        /// Unloads all repositories associated with the database.
        /// </summary>
        public static void Unload()
        {
            // The flag is raised before any lock is taken, so once Unload has released a given
            // lock, a getter that enters that lock afterwards fails in CheckUnload instead of
            // creating a fresh repository.
            unloading = true;

            // A getter holding this lock finishes first; a repository it just created is then
            // disposed here along with any older one.
            lock (folderRepositoryLock)
            {
                if (folderRepository != null)
                {
                    folderRepository.Dispose();
                }
                // Cleared even when it was already null, leaving the field empty for a getter that
                // might read it after the flag check.
                folderRepository = null;
            }

            lock (mailRepositoryLock)
            {
                if (mailRepository != null)
                {
                    mailRepository.Dispose();
                }
                mailRepository = null;
            }

            lock (eventRepositoryLock)
            {
                if (eventRepository != null)
                {
                    eventRepository.Dispose();
                }
                eventRepository = null;
            }

            lock (taskRepositoryLock)
            {
                if (taskRepository != null)
                {
                    taskRepository.Dispose();
                }
                taskRepository = null;
            }

            lock (contactRepositoryLock)
            {
                if (contactRepository != null)
                {
                    contactRepository.Dispose();
                }
                contactRepository = null;
            }

            lock (imMessageRepositoryLock)
            {
                if (imMessageRepository != null)
                {
                    imMessageRepository.Dispose();
                }
                imMessageRepository = null;
            }

            lock (timeZoneRepositoryLock)
            {
                if (timeZoneRepository != null)
                {
                    timeZoneRepository.Dispose();
                }
                timeZoneRepository = null;
            }

            lock (attachmentRepositoryLock)
            {
                if (attachmentRepository != null)
                {
                    attachmentRepository.Dispose();
                }
                attachmentRepository = null;
            }

            lock (certificateRepositoryLock)
            {
                if (certificateRepository != null)
                {
                    certificateRepository.Dispose();
                }
                certificateRepository = null;
            }

            lock (securityProfileRepositoryLock)
            {
                if (securityProfileRepository != null)
                {
                    securityProfileRepository.Dispose();
                }
                securityProfileRepository = null;
            }

            lock (privacyListRepositoryLock)
            {
                if (privacyListRepository != null)
                {
                    privacyListRepository.Dispose();
                }
                privacyListRepository = null;
            }

            lock (categoryRepositoryLock)
            {
                if (categoryRepository != null)
                {
                    categoryRepository.Dispose();
                }
                categoryRepository = null;
            }

            // Runs after all repositories have been disposed, so the compactor they were built
            // with stays active while they shut down.
            compactor.Stop();
        }

        /// <summary>
        /// Called by every repository getter inside that getter's lock; the Compactor property does
        /// not call it.
        /// </summary>
        private static void CheckUnload()
        {
            if (unloading)
            {
                // Callers see ObjectDisposedException for any repository request after Unload,
                // including kinds that were never created.
                throw new ObjectDisposedException("Database is already unloaded.");
            }
        }

        /// <summary>
        /// Gets the <see cref="IFolderRepository"/> instance.
        /// </summary>
        public static IFolderRepository FolderRepository
        {
            get
            {
                lock (folderRepositoryLock)
                {
                    CheckUnload();

                    // On the first call the field is null, so a new repository is built with the
                    // shared compactor, stored, and returned; later calls return that same stored
                    // instance. The lock keeps two first callers from each building one.
                    return folderRepository ?? (folderRepository = new DbFolderRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IMailRepository"/> instance.
        /// </summary>
        public static IMailRepository MailRepository
        {
            get
            {
                lock (mailRepositoryLock)
                {
                    CheckUnload();

                    // Same lazy pattern as the folder repository, guarded by the mail lock, so
                    // mail access never waits on folder creation.
                    return mailRepository ?? (mailRepository = new DbMailRepository(compactor));

                }
            }
        }

        /// <summary>
        /// Gets the event <see cref="IScheduleRepository"/> instance.
        /// </summary>
        public static IScheduleRepository EventRepository
        {
            get
            {
                lock (eventRepositoryLock)
                {
                    CheckUnload();

                    // Events and tasks share the IScheduleRepository interface but are cached
                    // separately under separate locks, each with its own concrete type.
                    return eventRepository ?? (eventRepository = new DbEventRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the task <see cref="IScheduleRepository"/> instance.
        /// </summary>
        public static IScheduleRepository TaskRepository
        {
            get
            {
                lock (taskRepositoryLock)
                {
                    CheckUnload();

                    // Kept apart from the event repository; disposing one in Unload leaves the
                    // other's field untouched until its own block runs.
                    return taskRepository ?? (taskRepository = new DbTaskRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IContactRepository"/> instance.
        /// </summary>
        public static IContactRepository ContactRepository
        {
            get
            {
                lock (contactRepositoryLock)
                {
                    CheckUnload();

                    return contactRepository ?? (contactRepository = new DbContactRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="IIMMessageRepository"/> instance.
        /// </summary>
        public static IIMMessageRepository IMMessageRepository
        {
            get
            {
                lock (imMessageRepositoryLock)
                {
                    CheckUnload();

                    // Built with the same compactor instance as every other repository, so all of
                    // them work against one shared Compactor.
                    return imMessageRepository ?? (imMessageRepository = new DbIMMessageRepository(compactor));

                }
            }
        }

        /// <summary>
        /// Gets the <see cref="RenriVel.Storage.ITimeZoneRepository"/> instance.
        /// </summary>
        public static ITimeZoneRepository TimeZoneRepository
        {
            get
            {
                lock (timeZoneRepositoryLock)
                {
                    CheckUnload();

                    return timeZoneRepository ?? (timeZoneRepository = new DbTimeZoneRepository(compactor));

                }
            }
        }

        /// <summary>
        /// Gets the <see cref="RenriVel.Storage.IAttachmentRepository"/> instance.
        /// </summary>
        public static IAttachmentRepository AttachmentRepository
        {
            get
            {
                lock (attachmentRepositoryLock)
                {
                    CheckUnload();

                    // As with the other getters, a call racing Unload either gets an instance that
                    // Unload will then dispose or throws from CheckUnload.
                    return attachmentRepository ?? (attachmentRepository = new DbAttachmentRepository(compactor));

                }
            }
        }

        /// <summary>
        /// Gets the certificates repository.
        /// </summary>
        public static ICertificateRepository CertificateRepository
        {
            get
            {
                lock (certificateRepositoryLock)
                {
                    CheckUnload();

                    return certificateRepository ?? (certificateRepository = new DbCertificateRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the security profile repository.
        /// </summary>
        public static ISecurityProfileRepository SecurityProfileRepository
        {
            get
            {
                lock (securityProfileRepositoryLock)
                {
                    CheckUnload();

                    // Stays null until the first request, and Unload disposes it only if it was
                    // actually created.
                    return securityProfileRepository ?? (securityProfileRepository = new DbSecurityProfileRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the privacy list repository.
        /// </summary>
        public static IPrivacyListRepository PrivacyListRepository
        {
            get
            {
                lock (privacyListRepositoryLock)
                {
                    CheckUnload();

                    return privacyListRepository ?? (privacyListRepository = new DbPrivacyListRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the category repository.
        /// </summary>
        public static ICategoryRepository CategoryRepository
        {
            get
            {
                lock (categoryRepositoryLock)
                {
                    CheckUnload();

                    // Last of the lazily created repositories; Unload handles it just before
                    // stopping the compactor.
                    return categoryRepository ?? (categoryRepository = new DbCategoryRepository(compactor));
                }
            }
        }

        /// <summary>
        /// Gets the compactor.
        /// </summary>
        public static Compactor Compactor
        {
            // No lock and no unload check here, because the field is set once at class
            // initialization and never reassigned.
            get { return RepositoryFactory.compactor; }
        }
    }
}
