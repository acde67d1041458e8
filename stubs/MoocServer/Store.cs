// Stand-in for the platform's database: the users, their cloud disk folders and files, held in
// memory with a small seed.
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Model.WebApi;

namespace MoocServer
{
    public class Store
    {
        private class FolderRecord
        {
            public string Id;
            public string Title;
            public string ParentId;
            public string Owner;
        }

        private class FileRecord
        {
            public FileModel Model;
            public string FolderId;
        }

        private class CourseRecord
        {
            public string Id;
            public string Title;
            public Dictionary<string, string> RolesByUser;
            public List<AnnouncementModel> Announcements = new List<AnnouncementModel>();
        }

        private readonly object _sync = new object();
        private readonly List<CourseRecord> _courses = new List<CourseRecord>();
        private readonly Dictionary<string, string> _usersByToken = new Dictionary<string, string>();
        private readonly List<FolderRecord> _folders = new List<FolderRecord>();
        private readonly List<FileRecord> _files = new List<FileRecord>();
        private int _lastId;

        /// <summary>
        /// Seeds two users, known by the tokens "token-teacher" and "token-student", each with a
        /// root folder (the teacher's holds a folder and a file), and two courses: in 软件工程 (c1)
        /// they are teacher and student, in 数据结构 (c2) teacher and assistant.
        /// </summary>
        public Store()
        {
            _usersByToken.Add("token-teacher", "teacher");
            _usersByToken.Add("token-student", "student");
            foreach (var user in _usersByToken.Values)
            {
                _folders.Add(new FolderRecord { Id = "root-" + user, Title = "我的网盘", Owner = user });
            }
            AddFolder("root-teacher", "课件");
            AddFile("root-teacher", new JsonFilePostModel { Name = "教学大纲.pdf", TypeOrg = "pdf", SizeOrg = 1024, UrlOrg = "syllabus.pdf" });
            _courses.Add(new CourseRecord
            {
                Id = "c1",
                Title = "软件工程",
                RolesByUser = new Dictionary<string, string> { { "teacher", "teacher" }, { "student", "student" } }
            });
            _courses.Add(new CourseRecord
            {
                Id = "c2",
                Title = "数据结构",
                RolesByUser = new Dictionary<string, string> { { "teacher", "teacher" }, { "student", "assistant" } }
            });
            AddAnnouncement("c1", new JsonAnouncementSubmitionModel { Title = "开课通知", Content = "第一次课在周一。", Attachids = string.Empty });
        }

        public List<CourseModel> CoursesOf(string user)
        {
            lock (_sync)
            {
                return _courses.Where(c => c.RolesByUser.ContainsKey(user))
                    .Select(c => new CourseModel { Id = c.Id, Title = c.Title, UserRole = c.RolesByUser[user] }).ToList();
            }
        }

        private CourseRecord CourseOf(string courseId)
        {
            var course = _courses.FirstOrDefault(c => c.Id == courseId);
            if (course == null) throw new KeyNotFoundException(courseId);
            return course;
        }

        private AnnouncementModel AnnouncementOf(string courseId, string announcementId)
        {
            var announcement = CourseOf(courseId).Announcements.FirstOrDefault(a => a.Id == announcementId);
            if (announcement == null) throw new KeyNotFoundException(announcementId);
            return announcement;
        }

        public List<AnnouncementModel> Announcements(string courseId)
        {
            lock (_sync)
            {
                return CourseOf(courseId).Announcements.ToList();
            }
        }

        public void AddAnnouncement(string courseId, JsonAnouncementSubmitionModel submition)
        {
            lock (_sync)
            {
                var announcement = new AnnouncementModel { Id = NewId("ann"), PublishTime = DateTime.Now.ToString("yyyyMMddHHmmss") };
                Fill(announcement, submition);
                CourseOf(courseId).Announcements.Add(announcement);
            }
        }

        public void ModifyAnnouncement(string courseId, string announcementId, JsonAnouncementSubmitionModel submition)
        {
            lock (_sync)
            {
                Fill(AnnouncementOf(courseId, announcementId), submition);
            }
        }

        public void DeleteAnnouncement(string courseId, string announcementId)
        {
            lock (_sync)
            {
                CourseOf(courseId).Announcements.Remove(AnnouncementOf(courseId, announcementId));
            }
        }

        /// <summary>
        /// Attachids "4,9" become two attachments, of the files 4 and 9.
        /// </summary>
        private void Fill(AnnouncementModel announcement, JsonAnouncementSubmitionModel submition)
        {
            announcement.Title = submition.Title;
            announcement.Content = submition.Content;
            announcement.Attachments = (submition.Attachids ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => new AttachmentModel { Fileid = FileOf(id).Model.Id }).ToList();
        }

        private string NewId(string prefix)
        {
            return prefix + (++_lastId);
        }

        public string UserOf(string token)
        {
            lock (_sync)
            {
                return _usersByToken[token ?? string.Empty];
            }
        }

        public DirectoryModel Root(string user)
        {
            lock (_sync)
            {
                var root = _folders.Single(f => f.Owner == user && f.ParentId == null);
                return new DirectoryModel { Id = root.Id, Title = root.Title, SubItem = SubItems(root.Id) };
            }
        }

        public DirectorySubItemModel SubItems(string folderId)
        {
            lock (_sync)
            {
                FolderOf(folderId);
                return new DirectorySubItemModel
                {
                    Directories = _folders.Where(f => f.ParentId == folderId)
                        .Select(f => new DirectoryModel { Id = f.Id, Title = f.Title }).ToList(),
                    Files = _files.Where(f => f.FolderId == folderId).Select(f => f.Model).ToList()
                };
            }
        }

        private FolderRecord FolderOf(string folderId)
        {
            var folder = _folders.FirstOrDefault(f => f.Id == folderId);
            if (folder == null) throw new KeyNotFoundException(folderId);
            return folder;
        }

        private FileRecord FileOf(string fileId)
        {
            var file = _files.FirstOrDefault(f => f.Model.Id == fileId);
            if (file == null) throw new KeyNotFoundException(fileId);
            return file;
        }

        public void AddFolder(string parentId, string title)
        {
            lock (_sync)
            {
                var parent = FolderOf(parentId);
                _folders.Add(new FolderRecord { Id = NewId("dir"), Title = title, ParentId = parentId, Owner = parent.Owner });
            }
        }

        /// <summary>
        /// Stores a file record in a folder, or, with no folder, as an attachment. A wma or wmv file
        /// is in conversion ("0") until the conversion service marks it.
        /// </summary>
        public FileModel AddFile(string folderId, JsonFilePostModel file)
        {
            lock (_sync)
            {
                if (folderId != null) FolderOf(folderId);
                var isMedia = file.TypeOrg.Contains("wma") || file.TypeOrg.Contains("wmv");
                var model = new FileModel
                {
                    Id = NewId("userfile"),
                    Name = file.Name,
                    TypeOrg = file.TypeOrg,
                    TypePreview = file.TypeOrg,
                    SizeOrg = file.SizeOrg,
                    UrlOrg = file.UrlOrg,
                    UrlPreview = file.UrlPreview,
                    FlagStatus = isMedia ? "0" : string.Empty
                };
                _files.Add(new FileRecord { Model = model, FolderId = folderId });
                return model;
            }
        }

        public FileModel FileById(string fileId)
        {
            lock (_sync)
            {
                return FileOf(fileId).Model;
            }
        }

        public void RenameFolder(string folderId, string title)
        {
            lock (_sync)
            {
                FolderOf(folderId).Title = title;
            }
        }

        public void MoveFolder(string folderId, string targetId)
        {
            lock (_sync)
            {
                FolderOf(targetId);
                FolderOf(folderId).ParentId = targetId;
            }
        }

        public void MoveFile(string fileId, string targetId)
        {
            lock (_sync)
            {
                FolderOf(targetId);
                FileOf(fileId).FolderId = targetId;
            }
        }

        /// <summary>
        /// Deletes the folder with every folder and file below it.
        /// </summary>
        public void DeleteFolder(string folderId)
        {
            lock (_sync)
            {
                FolderOf(folderId);
                foreach (var child in _folders.Where(f => f.ParentId == folderId).Select(f => f.Id).ToList())
                {
                    DeleteFolder(child);
                }
                _files.RemoveAll(f => f.FolderId == folderId);
                _folders.RemoveAll(f => f.Id == folderId);
            }
        }

        public void DeleteFile(string fileId)
        {
            lock (_sync)
            {
                _files.Remove(FileOf(fileId));
            }
        }

        public void MarkConverted(string fileId)
        {
            lock (_sync)
            {
                FileOf(fileId).Model.FlagStatus = "1";
            }
        }
    }
}
