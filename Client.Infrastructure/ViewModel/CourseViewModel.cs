using Model;

namespace Client.Infrastructure.ViewModel
{
    public class CourseViewModel
    {
        public CourseModel Model { get; set; }

        /// <summary>
        /// Teachers and assistants manage the course; students only read it.
        /// </summary>
        public bool IsAboveAssistant
        {
            get { return Model.UserRole == "teacher" || Model.UserRole == "assistant"; }
        }
    }
}
