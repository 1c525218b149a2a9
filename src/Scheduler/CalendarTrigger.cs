/*
 * Holds no data; it has only a parameterless constructor.
 */
using Silver.Core;

namespace Silver.Configuration.Scheduler
{
  public class CalendarTrigger
  {
    public CalendarTrigger()
    {
    }
  }
}
