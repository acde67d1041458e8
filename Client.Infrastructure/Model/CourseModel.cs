namespace Model
{
    /// <summary>
    /// A course and the user's role in it: teacher, assistant or student.
    /// </summary>
    public class CourseModel
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string UserRole { get; set; }
    }
}
