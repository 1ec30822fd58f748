/*
 * Event payload that marks the end of an erase or a data write, giving the kind of task and
 * whether cancellation had been requested when it finished.
 */
namespace FreeDiscBurner {
	using System;
	using AlnoZa.DiscBurnerApi.Defs;

	public class TaskCompleteEventArgs : EventArgs {
		private BurnWriteActionType taskKind; //erase or writing

		public BurnWriteActionType TaskKind {
			get { return taskKind; }
		}

		public Boolean Cancelled;

		public TaskCompleteEventArgs(BurnWriteActionType taskKind, bool cancelled) {
			this.taskKind = taskKind;
			this.Cancelled = cancelled;
		}
	}
}
