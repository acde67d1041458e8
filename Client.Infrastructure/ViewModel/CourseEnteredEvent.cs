using Client.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Events;

namespace Client.Infrastructure.GlobalEvent
{
    public class CourseEnteredEvent : CompositePresentationEvent<CourseViewModel>
    {
    }
}
