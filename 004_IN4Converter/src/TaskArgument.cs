using System;

namespace IN4Converter
{
    /// <summary>
    /// Аргумент задачі черги WorkflowTaskQueue: тип задачі, звіт і ознака успішного виконання.
    /// </summary>
    public class TaskArgument : EventArgs
    {
        private String _taskType;
        private String _report = "";
        private bool _isSuccess = true;

        public TaskArgument(String taskType)
        {
            _taskType = taskType;
        }

        /// <summary>
        /// Тип задачі (показується як текст задачі).
        /// </summary>
        public String TaskType
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        /// <summary>
        /// Звіт про виконання задачі.
        /// </summary>
        public String Report
        {
            get { return _report; }
            set { _report = value; }
        }

        /// <summary>
        /// Чи виконана задача успішно.
        /// </summary>
        public bool IsSuccess
        {
            get { return _isSuccess; }
            set { _isSuccess = value; }
        }
    }
}
