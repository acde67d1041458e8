using System.Collections.Generic;
using System.Threading.Tasks;
using Client.Infrastructure.ViewModel;

namespace Client.Infrastructure.ServiceInterface
{
    public interface ICourseCenterBusinessService
    {
        CourseViewModel CurrentCourse { get; }
        Task<IEnumerable<CourseViewModel>> GetUserCourses();

        /// <summary>
        /// Leaves the current course, if any, and enters this one.
        /// </summary>
        void EnterCourse(CourseViewModel course);
    }
}
