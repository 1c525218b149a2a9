namespace Silver.Models.EditModel.Controller
{
	/// <summary>
	/// The roles of a business controller.
	/// </summary>
	public class RolesEditModel
	{
	}

	/// <summary>
	/// The kanban board of a business controller.
	/// </summary>
	public class KanbanModel
	{
	}

	/// <summary>
	/// The event triggers of a business controller.
	/// </summary>
	public class EventTriggers
	{
	}
}
