/*
 * Maps the site's tables to entity classes for LINQ to SQL and opens the database through
 * whichever ADO.NET provider the configuration names. A single shared AttributeMappingSource reads
 * each entity's columns from its attributes. Every non-key column is marked UpdateCheck.Never, so
 * updates and deletes match rows on the primary key alone. Parent links are EntityRef fields and
 * child collections are EntitySet fields. The association setters and the EntitySet add callbacks
 * copy the parent's RecId into the child's foreign-key column.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Dalrovio.Models
{
    /// <summary>
    /// The site's LINQ to SQL mapping. The connection comes from the "DalrovioConnectionString"
    /// entry and its providerName, so Web.config alone names the database provider.
    /// </summary>
    public class DalrovioDataContext : DataContext
    {
        /// <summary>
        /// One instance is shared by every context, so the mapping model built from the attributes
        /// is reused rather than rebuilt for each context.
        /// </summary>
        private static readonly MappingSource mappingSource = new AttributeMappingSource();

        public DalrovioDataContext()
            : base(CreateConnection(), mappingSource)
        {
        }

        private static DbConnection CreateConnection()
        {
            // With no entry of this name, settings is null and the next line throws.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["DalrovioConnectionString"];
            // The provider name is looked up among the registered DbProviderFactories, and a name
            // that is not registered makes GetFactory throw an ArgumentException.
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            // The connection is returned unopened; DataContext opens and closes it as queries and
            // SubmitChanges need.
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        /// <summary>
        /// Each property returns the context's table for one entity, and queries built on it run
        /// only when enumerated.
        /// </summary>
        public Table<Article> Articles { get { return GetTable<Article>(); } }
        public Table<ArticleSegment> ArticleSegments { get { return GetTable<ArticleSegment>(); } }
        public Table<Category> Categories { get { return GetTable<Category>(); } }
        public Table<Comment> Comments { get { return GetTable<Comment>(); } }
        public Table<CommentType> CommentTypes { get { return GetTable<CommentType>(); } }
        public Table<Reply> Replies { get { return GetTable<Reply>(); } }
        public Table<Blog> Blogs { get { return GetTable<Blog>(); } }
        public Table<BlogEntry> BlogEntries { get { return GetTable<BlogEntry>(); } }
        public Table<FacebookUser> FacebookUsers { get { return GetTable<FacebookUser>(); } }
    }

    [Table(Name = "Articles")]
    public partial class Article
    {
        private EntitySet<ArticleSegment> _ArticleSegments;
        private EntitySet<BlogEntry> _BlogEntries;
        /// <summary>
        /// EntityRef is a struct, so this field starts as an empty reference without needing the
        /// constructor.
        /// </summary>
        private EntityRef<Category> _Category;

        public Article()
        {
            // Adding a segment to the set sets its Article, which in turn sets its ArticleId. The
            // remove callback is null, so a removed segment keeps its old ArticleId.
            _ArticleSegments = new EntitySet<ArticleSegment>(s => s.Article = this, null);
            _BlogEntries = new EntitySet<BlogEntry>(e => e.Article = this, null);
        }

        /// <summary>
        /// A new article has RecId 0 until the insert, when LINQ to SQL reads the generated value
        /// back.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Title { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Intro { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Author { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int CategoryId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public DateTime CreatedDate { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public DateTime UpdatedDate { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int Points { get; set; }

        /// <summary>
        /// OtherKey names the child's column that points back here, ArticleSegment.ArticleId.
        /// </summary>
        [Association(Storage = "_ArticleSegments", OtherKey = "ArticleId")]
        public EntitySet<ArticleSegment> ArticleSegments { get { return _ArticleSegments; } }

        [Association(Storage = "_BlogEntries", OtherKey = "ArticleId")]
        public EntitySet<BlogEntry> BlogEntries { get { return _BlogEntries; } }

        [Association(Storage = "_Category", ThisKey = "CategoryId", IsForeignKey = true)]
        public Category Category
        {
            get { return _Category.Entity; }
            // Setting null clears the reference but leaves CategoryId as it was. A category that
            // is not yet saved has RecId 0, so 0 is copied.
            set { _Category.Entity = value; if (value != null) CategoryId = value.RecId; }
        }
    }

    [Table(Name = "ArticleSegments")]
    public class ArticleSegment
    {
        private EntityRef<Article> _Article;
        private EntitySet<Comment> _Comments;

        public ArticleSegment()
        {
            // Like Article's sets, this sets each added comment's segment and does nothing when
            // one is removed.
            _Comments = new EntitySet<Comment>(c => c.ArticleSegment = this, null);
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int ArticleId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Content { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public bool Discussable { get; set; }

        [Association(Storage = "_Article", ThisKey = "ArticleId", IsForeignKey = true)]
        public Article Article
        {
            get { return _Article.Entity; }
            set { _Article.Entity = value; if (value != null) ArticleId = value.RecId; }
        }

        [Association(Storage = "_Comments", OtherKey = "SegmentId")]
        public EntitySet<Comment> Comments { get { return _Comments; } }
    }

    [Table(Name = "Categories")]
    public class Category
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Title { get; set; }
    }

    [Table(Name = "Comments")]
    public class Comment
    {
        private EntityRef<ArticleSegment> _ArticleSegment;
        private EntityRef<CommentType> _CommentType;
        private EntitySet<Reply> _Replies;

        public Comment()
        {
            _Replies = new EntitySet<Reply>(r => r.Comment = this, null);
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int SegmentId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int TypeId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string PostedBy { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public DateTime PostedDate { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Content { get; set; }

        [Association(Storage = "_ArticleSegment", ThisKey = "SegmentId", IsForeignKey = true)]
        public ArticleSegment ArticleSegment
        {
            get { return _ArticleSegment.Entity; }
            set { _ArticleSegment.Entity = value; if (value != null) SegmentId = value.RecId; }
        }

        [Association(Storage = "_CommentType", ThisKey = "TypeId", IsForeignKey = true)]
        public CommentType CommentType { get { return _CommentType.Entity; } }

        [Association(Storage = "_Replies", OtherKey = "CommentId")]
        public EntitySet<Reply> Replies { get { return _Replies; } }
    }

    [Table(Name = "CommentTypes")]
    public class CommentType
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Type { get; set; }
    }

    [Table(Name = "Replies")]
    public class Reply
    {
        private EntityRef<Comment> _Comment;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int CommentId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string PostedBy { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public DateTime PostedDate { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Content { get; set; }

        [Association(Storage = "_Comment", ThisKey = "CommentId", IsForeignKey = true)]
        public Comment Comment
        {
            get { return _Comment.Entity; }
            set { _Comment.Entity = value; if (value != null) CommentId = value.RecId; }
        }
    }

    [Table(Name = "Blogs")]
    public class Blog
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string Title { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public DateTime CreatedDate { get; set; }
    }

    [Table(Name = "BlogEntries")]
    public class BlogEntry
    {
        private EntityRef<Blog> _Blog;
        private EntityRef<Article> _Article;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int RecId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int BlogId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public int ArticleId { get; set; }

        [Association(Storage = "_Blog", ThisKey = "BlogId", IsForeignKey = true)]
        public Blog Blog { get { return _Blog.Entity; } }

        [Association(Storage = "_Article", ThisKey = "ArticleId", IsForeignKey = true)]
        public Article Article
        {
            get { return _Article.Entity; }
            set { _Article.Entity = value; if (value != null) ArticleId = value.RecId; }
        }
    }

    [Table(Name = "FacebookUsers")]
    public class FacebookUser
    {
        /// <summary>
        /// The key is not generated, so every new FacebookUser must be given its UserId before it
        /// is inserted.
        /// </summary>
        [Column(IsPrimaryKey = true)] public string UserId { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string UserName { get; set; }
        [Column(UpdateCheck = UpdateCheck.Never)] public string PermissionStatus { get; set; }
    }
}
