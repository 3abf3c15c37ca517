// Stand-in for the classic Google.Apis.Tasks.v1 client (see Core.cs): the service with its task list and task
// resources, their requests, and the data classes as the Tasks API v1 defines them (times as RFC 3339 strings). Each
// request does its work on the user's task lists kept in place of the server (Server.cs).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Google.Apis.Authentication;
using Google.Apis.Requests;
using Google.Apis.Tasks.v1.Data;
using Task = Google.Apis.Tasks.v1.Data.Task;

namespace Google.Apis.Tasks.v1
{
    /// <summary>
    /// Imitates the Tasks v1 client: TasksService holds one resource for task lists and one for
    /// tasks, whose methods only build request objects, and each request's Execute reads or changes
    /// the task lists held by a GoogleServer, finding a list by id through TaskList and saving
    /// tasks through StoreTask.
    /// </summary>
    public class TasksService : ClientService
    {
        public TasksService(IAuthenticator authenticator) : base("tasks", authenticator)
        {
            Tasklists = new TasklistsResource(this);
            Tasks = new TasksResource(this);
        }

        public TasklistsResource Tasklists { get; }

        public TasksResource Tasks { get; }
    }

    public class TasklistsResource(TasksService service)
    {
        public GetRequest Get(string tasklist) => new(service, tasklist);

        public ListRequest List() => new(service);

        public InsertRequest Insert(TaskList body) => new(service, body);

        public PatchRequest Patch(TaskList body, string tasklist) => new(service, body, tasklist);

        public DeleteRequest Delete(string tasklist) => new(service, tasklist);

        public class GetRequest(TasksService service, string tasklist) : ServiceRequest<TaskList>(service, "tasks.tasklists.get")
        {
            public string Tasklist { get; } = tasklist;

            protected internal override TaskList Execute(GoogleServer server) => server.TaskList(Service.Name, Tasklist).List;
        }

        public class ListRequest(TasksService service) : ServiceRequest<TaskLists>(service, "tasks.tasklists.list")
        {
            public string? PageToken { get; set; }
            public long? MaxResults { get; set; }

            /// <summary>
            /// PageToken and MaxResults are ignored here, so every list comes back in one page with
            /// no NextPageToken, unlike the real API, which pages its results.
            /// </summary>
            protected internal override TaskLists Execute(GoogleServer server) =>
                new TaskLists { Items = server.TaskLists.Values.Select(l => l.List).ToList(), Kind = "tasks#taskLists" };
        }

        public class InsertRequest(TasksService service, TaskList body) : ServiceRequest<TaskList>(service, "tasks.tasklists.insert")
        {
            public TaskList Body { get; } = body;

            protected internal override TaskList Execute(GoogleServer server) => server.AddTaskList(Body);
        }

        public class PatchRequest(TasksService service, TaskList body, string tasklist) : ServiceRequest<TaskList>(service, "tasks.tasklists.patch")
        {
            public TaskList Body { get; } = body;
            public string Tasklist { get; } = tasklist;

            protected internal override TaskList Execute(GoogleServer server)
            {
                var list = server.TaskList(Service.Name, Tasklist);
                server.PatchTaskList(list, Body);
                return list.List;
            }
        }

        public class DeleteRequest(TasksService service, string tasklist) : ServiceRequest<string>(service, "tasks.tasklists.delete")
        {
            public string Tasklist { get; } = tasklist;

            /// <summary>Deletes a task list with its tasks; the default list cannot be deleted.</summary>
            protected internal override string Execute(GoogleServer server)
            {
                var list = server.TaskList(Service.Name, Tasklist);
                if (list.List.Id == server.DefaultTaskListId)
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.BadRequest, "invalid", "The default task list cannot be deleted.");
                server.TaskLists.Remove(list.List.Id!);
                return string.Empty;
            }
        }
    }

    public class TasksResource(TasksService service)
    {
        public ListRequest List(string tasklist) => new(service, tasklist);

        public InsertRequest Insert(Task body, string tasklist) => new(service, body, tasklist);

        public UpdateRequest Update(Task body, string tasklist, string task) => new(service, body, tasklist, task);

        public DeleteRequest Delete(string tasklist, string task) => new(service, tasklist, task);

        public class ListRequest(TasksService service, string tasklist) : ServiceRequest<Data.Tasks>(service, "tasks.tasks.list")
        {
            public string Tasklist { get; } = tasklist;
            public string? UpdatedMin { get; set; }
            public bool? ShowDeleted { get; set; }
            public bool? ShowHidden { get; set; }
            public bool? ShowCompleted { get; set; }
            public string? PageToken { get; set; }
            public long? MaxResults { get; set; }

            /// <summary>The list's tasks (changed since UpdatedMin when given); deleted, hidden and completed ones as asked.</summary>
            protected internal override Data.Tasks Execute(GoogleServer server)
            {
                IEnumerable<Task> tasks = server.TaskList(Service.Name, Tasklist).Tasks.Values;
                if (UpdatedMin != null)
                    tasks = tasks.Where(t => GoogleServer.Parse(t.Updated!) >= GoogleServer.Parse(UpdatedMin));
                if (ShowDeleted != true)
                    tasks = tasks.Where(t => t.Deleted != true);
                if (ShowHidden != true)
                    tasks = tasks.Where(t => t.Hidden != true);
                if (ShowCompleted == false)
                    tasks = tasks.Where(t => t.Status != "completed");
                // PageToken and MaxResults are ignored, so all matching tasks come back at once
                // with no NextPageToken, unlike the real API, which pages them.
                return new Data.Tasks { Items = tasks.ToList(), Kind = "tasks#tasks" };
            }
        }

        public class InsertRequest(TasksService service, Task body, string tasklist) : ServiceRequest<Task>(service, "tasks.tasks.insert")
        {
            public Task Body { get; } = body;
            public string Tasklist { get; } = tasklist;
            public string? Parent { get; set; }
            public string? Previous { get; set; }

            /// <summary>
            /// Parent and Previous are ignored in this stub, whereas the real API uses them to nest
            /// the new task and place it after a sibling.
            /// </summary>
            protected internal override Task Execute(GoogleServer server) => server.StoreTask(server.TaskList(Service.Name, Tasklist), Body, GoogleServer.NewId());
        }

        public class UpdateRequest(TasksService service, Task body, string tasklist, string task) : ServiceRequest<Task>(service, "tasks.tasks.update")
        {
            public Task Body { get; } = body;
            public string Tasklist { get; } = tasklist;
            public string TaskId { get; } = task;

            protected internal override Task Execute(GoogleServer server)
            {
                var list = server.TaskList(Service.Name, Tasklist);
                if (!list.Tasks.ContainsKey(TaskId))
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.NotFound, "notFound", "Not Found");
                return server.StoreTask(list, Body, TaskId);
            }
        }

        public class DeleteRequest(TasksService service, string tasklist, string task) : ServiceRequest<string>(service, "tasks.tasks.delete")
        {
            public string Tasklist { get; } = tasklist;
            public string TaskId { get; } = task;

            /// <summary>Marks the task deleted (a listing with ShowDeleted still shows it).</summary>
            protected internal override string Execute(GoogleServer server)
            {
                var list = server.TaskList(Service.Name, Tasklist);
                if (!list.Tasks.TryGetValue(TaskId, out var stored) || stored.Deleted == true)
                    throw GoogleServer.Error(Service.Name, HttpStatusCode.NotFound, "notFound", "Not Found");
                stored.Deleted = true;
                server.StoreTask(list, stored, TaskId);
                return string.Empty;
            }
        }
    }
}

namespace Google.Apis.Tasks.v1.Data
{
    public class TaskList
    {
        public string? ETag { get; set; }
        public string? Id { get; set; }
        public string? Kind { get; set; }
        public string? SelfLink { get; set; }
        public string? Title { get; set; }
        public string? Updated { get; set; }
    }

    public class TaskLists
    {
        public string? ETag { get; set; }
        public IList<TaskList>? Items { get; set; }
        public string? Kind { get; set; }
        public string? NextPageToken { get; set; }
    }

    public class Task
    {
        public string? Completed { get; set; }
        public bool? Deleted { get; set; }
        public string? Due { get; set; }
        public string? ETag { get; set; }
        public bool? Hidden { get; set; }
        public string? Id { get; set; }
        public string? Kind { get; set; }
        public IList<LinksData>? Links { get; set; }
        public string? Notes { get; set; }
        public string? Parent { get; set; }
        public string? Position { get; set; }
        public string? SelfLink { get; set; }
        public string? Status { get; set; }
        public string? Title { get; set; }
        public string? Updated { get; set; }

        public class LinksData
        {
            public string? Description { get; set; }
            public string? Link { get; set; }
            public string? Type { get; set; }
        }
    }

    public class Tasks
    {
        public string? ETag { get; set; }
        public IList<Task>? Items { get; set; }
        public string? Kind { get; set; }
        public string? NextPageToken { get; set; }
    }
}
