/*
 * Defines the EF Core context for the model: one DbSet per root type, the choice of database
 * provider, and the model shape. The DI constructor receives ready-made options. The string
 * constructor stores a connection string, which OnConfiguring turns into a SQLite or SQL Server
 * setup when no provider was configured. OnModelCreating first declares the table-per-hierarchy
 * discriminators in ConfigureEntityHierarchies. It then applies every IEntityTypeConfiguration
 * class in this assembly, such as the Device and Configuration mappings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using BrireTo.Model.DataAccess.Configurations;
using BrireTo.Model.Entities;
using BrireTo.Model.Entities.Accounts;
using BrireTo.Model.Entities.Banks.Modulr.Accounts;
using BrireTo.Model.Entities.Banks.Modulr.Beneficiaries;
using BrireTo.Model.Entities.Banks.Modulr.Callbacks;
using BrireTo.Model.Entities.Banks.Modulr.Payments;
using BrireTo.Model.Entities.Banks.Modulr.Registrations;
using BrireTo.Model.Entities.Banks.Modulr.Requests;
using BrireTo.Model.Entities.Banks.Modulr.Users;
using BrireTo.Model.Entities.Banks.TellMoney;
using BrireTo.Model.Entities.Cards;
using BrireTo.Model.Entities.Cards.Baanx;
using BrireTo.Model.Entities.Cards.Stylopay;
using BrireTo.Model.Entities.Confirmation;
using BrireTo.Model.Entities.Data;
using BrireTo.Model.Entities.ExternalApps;
using BrireTo.Model.Entities.Files;
using BrireTo.Model.Entities.IM;
using BrireTo.Model.Entities.Instruments;
using BrireTo.Model.Entities.Livex;
using BrireTo.Model.Entities.Payments;
using BrireTo.Model.Entities.Payments.Cards;
using BrireTo.Model.Entities.Payments.Cards.Stylopay;
using BrireTo.Model.Entities.Payments.Contacts;
using BrireTo.Model.Entities.Payments.Cybavo;
using BrireTo.Model.Entities.Payments.InternalTransfer;
using BrireTo.Model.Entities.Payments.Monitoring;
using BrireTo.Model.Entities.Payments.PayPal;
using BrireTo.Model.Entities.Portfolios;
using BrireTo.Model.Entities.Registration;
using BrireTo.Model.Entities.Registration.Idenfy;
using BrireTo.Model.Entities.Registration.SumSub;
using BrireTo.Model.Entities.Settings;
using BrireTo.Model.Entities.Settings.BankAccounts;
using BrireTo.Model.Entities.Settings.ContentTemplates;
using BrireTo.Model.Entities.Settings.TermsAndConditions;
using BrireTo.Model.Entities.Statements;
using BrireTo.Model.Entities.Transactions;
using BrireTo.Model.Entities.Transfers;
using BrireTo.Model.Entities.Users;
using System;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BrireTo.Model.DataAccess.DbContexts
{
    public class BrireToDbContext : DbContextWithDomainEvents
    {
        /// <summary>
        /// Shared by every hierarchy in ConfigureEntityHierarchies, so each hierarchy table keeps
        /// its subtype name in a string column called Discriminator.
        /// </summary>
        private const string DiscriminatorColumnName = "Discriminator";
        /// <summary>
        /// Set only by the string constructor and read only by OnConfiguring. Under the options
        /// constructor it stays null, and OnConfiguring then relies on the supplied options already
        /// naming a provider.
        /// </summary>
        private readonly string connectionString;

        /// <summary>
        /// DI path: when the options name a provider, OnConfiguring finds them configured and skips
        /// building its own setup.
        /// </summary>
        public BrireToDbContext(DbContextOptions<BrireToDbContext> options)
            : base(options)
        {
        }

        /// <summary>
        /// Used without DI options. OnConfiguring then builds the SQL Server (or SQLite) setup
        /// from this string.
        /// </summary>
        public BrireToDbContext(string connectionString)
            : base()
        {
            // Both null and empty input throw ArgumentNullException here, so the provider regex in
            // OnConfiguring only ever sees a non-empty string.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(nameof(connectionString));
            }

            this.connectionString = connectionString;
        }

        /// <summary>
        /// Every DbSet is virtual, so a derived class can override it.
        /// </summary>
        public virtual DbSet<RoleClaim> RoleClaims { get; set; }

        public virtual DbSet<Role> Roles { get; set; }

        public virtual DbSet<UserClaim> UserClaims { get; set; }

        public virtual DbSet<UserLogin> UserLogins { get; set; }

        public virtual DbSet<UserRole> UserRoles { get; set; }

        public virtual DbSet<UserToken> UserTokens { get; set; }

        public virtual DbSet<User> Users { get; set; }
        
        public virtual DbSet<UserDetails> UserDetails { get; set; }
        
        public virtual DbSet<ConfigurationRecord> ConfigurationRecords { get; set; }
        
        public virtual DbSet<ConfigurationSetting> ConfigurationSettings { get; set; }
        
        public virtual DbSet<ConfigurationGroup> ConfigurationGroups { get; set; }
        
        public virtual DbSet<ConfigurationGroupRecord> ConfigurationGroupRecords { get; set; }
        
        /// <summary>
        /// Returns every Payment subtype mapped in ConfigureEntityHierarchies. For example, a row
        /// whose Discriminator is PayPal comes back as a PayPalPayment.
        /// </summary>
        public virtual DbSet<Payment> Payments { get; set; }
        
        public virtual DbSet<FileRecord> FileRecords { get; set; }
        
        public virtual DbSet<KYCAdminSettings> KYCAdminSettings { get; set; }
        
        public virtual DbSet<KYCInfo> KYCInfo { get; set; }
        
        /// <summary>
        /// Although typed as PersonalDetailsV1, queries also return PersonalDetailsV2 rows, because
        /// V2 is mapped as its subtype. The same applies to Financials with FinancialV2 and
        /// BankDetails with BankDetailsV2.
        /// </summary>
        public virtual DbSet<PersonalDetailsV1> PersonalDetails { get; set; }
        
        public virtual DbSet<AddressV1> Addresses { get; set; }
        
        public virtual DbSet<FinancialV1> Financials { get; set; }
        
        public virtual DbSet<EmploymentV1> Employments { get; set; }
        
        public virtual DbSet<TradingExperienceV1> TradingExperiences { get; set; }

        public virtual DbSet<EducationV1> Educations { get; set; }

        public virtual DbSet<IdentityVerificationCallback> IdentityVerificationCallbacks { get; set; }
        
        public virtual DbSet<CybavoWallet> CybavoWallets { get; set; }

        public virtual DbSet<CybavoCallback> CybavoCallbacks { get; set; }

        /// <summary>
        /// ActionToConfirm rows share this set with WithdrawFromWallet rows, which carry their
        /// class name as the discriminator.
        /// </summary>
        public virtual DbSet<ActionToConfirm> Actions { get; set; }

        public virtual DbSet<BankDetailsV1> BankDetails { get; set; }

        public virtual DbSet<YieldAccountDeposit> YieldAccountDeposits { get; set; }

        public virtual DbSet<PersonalInstrument> PersonalInstruments { get; set; }

        public virtual DbSet<InstrumentOrdering> InstrumentOrderings { get; set; }

        public virtual DbSet<ReportedTransaction> ReportedTransactions { get; set; }

        public virtual DbSet<StylopayTransfer> StylopayTransfers { get; set; }

        public virtual DbSet<StylopayRegistration> StylopayRegistrations { get; set; }

        public virtual DbSet<InternalTransfer> InternalTransfers { get; set; }

        public virtual DbSet<Transfer> Transfers { get; set; }

        /// <summary>
        /// Returns all four contact subtypes mapped below, each stored in the same table under its
        /// own discriminator.
        /// </summary>
        public virtual DbSet<PaymentContact> PaymentContacts { get; set; }
        
        public virtual DbSet<PaymentContactUsage> PaymentContactsUsage { get; set; }
        
        public virtual DbSet<Device> Devices { get; set; }
        
        public virtual DbSet<Login> Logins { get; set; }
        
        /// <summary>
        /// Also returns DeviceVerification and TellMoneyConsentVerification rows, which are told
        /// apart by the values devver and tellmoneyver.
        /// </summary>
        public virtual DbSet<OneTimePassword> OneTimePasswords { get; set; }

        public virtual DbSet<Statement> Statements { get; set; }
        
        public virtual DbSet<StatementsGenerationTask> StatementsGenerationTasks { get; set; }

        public virtual DbSet<omUser> omUsers { get; set; }

        public virtual DbSet<omUserItem> omUserItems { get; set; }

        public virtual DbSet<omUserGroup> omUserGroups { get; set; }

        public virtual DbSet<omUserGroupItem> omUserGroupItems { get; set; }

        public virtual DbSet<omConfigurationRecord> omConfigurationRecords { get; set; }

        public virtual DbSet<omConfigurationSetting> omConfigurationSettings { get; set; }

        public virtual DbSet<omDataFilePermissionRecord> omDataFilePermissionRecords { get; set; }

        public virtual DbSet<omPortfolioSnapshot> omPortfolioSnapshots { get; set; }

        /// <summary>
        /// InviteLink and ReceiveMoneyLink rows come through this set, marked invite and recvmoney.
        /// </summary>
        public virtual DbSet<ShareLink> ShareLinks { get; set; }

        public virtual DbSet<omDataFile> omDataFiles { get; set; }

        public virtual DbSet<omDataSeries> omDataSeries { get; set; }

        public virtual DbSet<omDataObject> omDataObjects { get; set; }

        public virtual DbSet<InvestmentManagerEvent> InvestmentManagerEvents { get; set; }

        public virtual DbSet<InvestmentProgram> InvestmentPrograms { get; set; }

        public virtual DbSet<TermsAndConditions> TermsAndConditions { get; set; }
        
        public virtual DbSet<ContentTemplate> ContentTemplates { get; set; }

        public virtual DbSet<BankAccount> BankAccounts { get; set; }

        public virtual DbSet<LivexOrderMessage> LivexOrderMessages { get; set; }
        
        public virtual DbSet<ModulrRequest> ModulrRequests { get; set; }

        public virtual DbSet<ModulrRegistration> ModulrRegistrations { get; set; }
        
        public virtual DbSet<ModulrUser> ModulrUsers { get; set; }
        
        public virtual DbSet<ModulrAccount> ModulrAccounts { get; set; }

        public virtual DbSet<ModulrBeneficiary> ModulrBeneficiaries { get; set; }

        public virtual DbSet<ModulrOutboundPayment> ModulrOutboundPayments { get; set; }
        
        public virtual DbSet<ModulrInboundPayment> ModulrInboundPayments { get; set; }

        public virtual DbSet<ModulrCallback> ModulrCallbacks { get; set; }
        
        public virtual DbSet<TellMoneyRequest> TellMoneyRequests { get; set; }

        public virtual DbSet<TellMoneyConsent> TellMoneyConsents { get; set; }
        
        public virtual DbSet<ExternalApp> ExternalApps { get; set; }
        
        public virtual DbSet<ExternalAuthProviderValue> ExternalAuthProviderValues { get; set; }
        
        public virtual DbSet<MonitoredTransaction> MonitoredTransactions { get; set; }

        /// <summary>
        /// Runs for each new context. Only when the options carry no provider does it build one
        /// from the stored connection string.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Examples: "Data Source=app.db" and "Data Source=app.db;Cache=Shared" pick SQLite.
            // "Server=.;Database=Main" and "Data Source=host;Initial Catalog=Main" have no .db
            // file name, so they pick SQL Server.
            if (!optionsBuilder.IsConfigured)
            {
                // A connection string that names a SQLite file (Data Source=....db) opens SQLite,
                // where SQL Server does not run; any other opens SQL Server.
                if (Regex.IsMatch(connectionString, @"Data Source=[^;]+\.db\s*(;|$)", RegexOptions.IgnoreCase))
                    optionsBuilder.UseSqlite(connectionString);
                else
                optionsBuilder
                    .UseSqlServer(
                        connectionString,
                        options => options.EnableRetryOnFailureWithLogging());
            }

            // Called after the provider choice, so whatever the base class configures is added to
            // the same builder.
            base.OnConfiguring(optionsBuilder);
        }

        /// <summary>
        /// Discriminators are declared first and the assembly configurations second. Where both set
        /// the same thing for an entity, the later fluent call takes effect.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            ConfigureEntityHierarchies(modelBuilder);

            // Picks up every IEntityTypeConfiguration type in this assembly, including internal
            // ones, so a new mapping class is applied just by adding it to the assembly, with no
            // list to update.
            modelBuilder.ApplyConfigurationsFromAssembly(Assembly.GetExecutingAssembly());
        }
        
        /// <summary>
        /// Declares table-per-hierarchy mappings: each base type and its listed subtypes share one
        /// table, and the Discriminator string decides which CLR type a row becomes. Because the
        /// method is protected and static, a derived context can call it with its own ModelBuilder.
        /// </summary>
        protected static void ConfigureEntityHierarchies(ModelBuilder modelBuilder)
        {
            // HasValue("V1") tags the base type itself. An entity saved as PersonalDetailsV2 is
            // written with V2 and read back as PersonalDetailsV2, while V1 rows stay
            // PersonalDetailsV1.
            modelBuilder.Entity<PersonalDetailsV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1")
                .HasValue<PersonalDetailsV2>("V2");
            
            // Hierarchies with only a V1 value still get the discriminator column, so adding a
            // subtype later needs just one more HasValue call.
            modelBuilder.Entity<AddressV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1");
    
            modelBuilder.Entity<FinancialV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1")
                .HasValue<FinancialV2>("V2");
            
            modelBuilder.Entity<EmploymentV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1");
            
            modelBuilder.Entity<TradingExperienceV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1");
            
            modelBuilder.Entity<EducationV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1");
            
            modelBuilder.Entity<EducationV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1");
            
            // The value withdrawal selects WithdrawalCallback; other CybavoCallback rows map to
            // Callback.
            modelBuilder.Entity<CybavoCallback>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<Callback>("")
                .HasValue<WithdrawalCallback>("withdrawal");
            
            // Uses nameof, so the stored value is WithdrawFromWallet. Renaming that class changes
            // the value expected in rows that already exist.
            modelBuilder.Entity<ActionToConfirm>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<WithdrawFromWallet>(nameof(WithdrawFromWallet));
            
            // Each payment provider has its own discriminator string. Changing one of these
            // strings leaves existing rows holding the old value, which no longer matches the
            // mapping.
            modelBuilder.Entity<Payment>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("")
                .HasValue<PayPalPayment>("PayPal")
                .HasValue<CybavoPayment>("Cybavo")
                .HasValue<BaanxCardPayment>("BaanxCard")
                .HasValue<BaanxCardPaymentReversal>("BaanxCardReversal")
                .HasValue<StylopayPayment>("Stylopay")
                .HasValue<InternalTransferPayment>("InternalTransfer");

            modelBuilder.Entity<BankDetailsV1>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue("V1")
                .HasValue<BankDetailsV2>("V2");
            
            // Callbacks and stored applicant or user data from several providers share one table.
            // sumsub and sumsub-data select different types, so the exact string decides what is
            // read back.
            modelBuilder.Entity<IdentityVerificationCallback>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<IdenfyCallback>("idenfy")
                .HasValue<SumSubCallback>("sumsub")
                .HasValue<SumSubApplicantData>("sumsub-data")
                .HasValue<BaanxGetEndUserInfo>("baanx-get-user-info")
                .HasValue<BaanxCreateEndUserInfo>("baanx-create-user-info");
            
            // The mapped subtypes InternalTransfer_ and StylopayTransfer_ end in an underscore.
            // They are different types from InternalTransfer and StylopayTransfer, which have
            // their own DbSets above.
            modelBuilder.Entity<Transfer>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<CybavoTransfer>("Cybavo")
                .HasValue<BaanxTransfer>("Baanx")
                .HasValue<InternalTransfer_>("Internal")
                .HasValue<StylopayTransfer_>("Stylo");

            modelBuilder.Entity<ShareLink>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<InviteLink>("invite")
                .HasValue<ReceiveMoneyLink>("recvmoney");
            
            // Contacts split into Internal, Crypto and two Modulr formats, ModulrIBAN and
            // ModulrSCAN, each mapped to its own subtype.
            modelBuilder.Entity<PaymentContact>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<InternalPaymentContact>("Internal")
                .HasValue<CryptoPaymentContact>("Crypto")
                .HasValue<ModulrIbanPaymentContact>("ModulrIBAN")
                .HasValue<ModulrScanPaymentContact>("ModulrSCAN");
            
            // DeviceVerificationConfiguration also declares DeviceVerification as a
            // OneTimePassword subtype; this call supplies its discriminator, devver.
            modelBuilder.Entity<OneTimePassword>()
                .HasDiscriminator<string>(DiscriminatorColumnName)
                .HasValue<DeviceVerification>("devver")
                .HasValue<TellMoneyConsentVerification>("tellmoneyver");
        }
    }
}
