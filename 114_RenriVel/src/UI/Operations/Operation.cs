/*
 * Holds the observable state of one running operation: binding account, caption, detail, status
 * type and progress values. Each setter raises PropertyChanged only when the value actually
 * changes, and it reuses cached event-argument instances, so bound views refresh without redundant
 * notifications. The full constructor writes most backing fields directly and normalizes the
 * progress pair.
 */
using System;
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.UI.Operations
{
	public class Operation : INotifyPropertyChanged
	{
		private IAccount bindingAccount;
		private string caption;
		private string detail;
		private WorkerStatus.WorkerStatusType statusType;
		private bool infinite;
		private int maxProgress;
		private int progress;

		public IAccount BindingAccount
		{
			get => bindingAccount;
			set
			{
				if (bindingAccount != value)
				{
					bindingAccount = value;
					PropertyChanged?.Invoke(this, bindingAccountArgs);
				}
			}
		}

		/// <summary>
		/// Исходная заголовок.
		/// </summary>
		public string OriginalCaption { get; set; }

		/// <summary>
		/// Первоначальная надпись.
		/// </summary>
		public string OriginalDetail { get; set; }

		/// <summary>
		/// Надпись над статус-баром.
		/// </summary>
		public string Caption
		{
			get => caption;
			set
			{
				// string.Equals compares ordinally and treats two nulls as equal, so assigning
				// null over null raises nothing.
				if (!string.Equals(caption, value))
				{
					caption = value;
					PropertyChanged?.Invoke(this, captionArgs);
				}
			}
		}

		/// <summary>
		/// Надпись под статус-баром.
		/// </summary>
		public string Detail
		{
			get => detail;
			set
			{
				if (!string.Equals(detail, value))
				{
					detail = value;
					PropertyChanged?.Invoke(this, detailArgs);
				}
			}
		}

		public WorkerStatus.WorkerStatusType StatusType
		{
			get => statusType;
			set
			{
				if (statusType != value)
				{
					statusType = value;
					PropertyChanged?.Invoke(this, statusTypeArgs);
				}
			}
		}

		public bool Infinite
		{
			get => infinite;
			set
			{
				if (infinite != value)
				{
					infinite = value;
					PropertyChanged?.Invoke(this, infiniteArgs);
				}
			}
		}

		public int MaxProgress
		{
			get => maxProgress;
			set
			{
				if (maxProgress != value)
				{
					maxProgress = value;
					PropertyChanged?.Invoke(this, maxProgressArgs);
				}
			}
		}

		public int Progress
		{
			get => progress;
			set
			{
				if (progress != value)
				{
					progress = value;
					PropertyChanged?.Invoke(this, progressArgs);
				}
			}
		}

		public Operation()
		{
		}

		public Operation(IAccount bindingAccount, string originalCaption, string originalDetail,
			string caption, string detail, WorkerStatus.WorkerStatusType statusType,
			bool infinite, int maxProgress, int progress)
		{
			// This assignment goes through the setter, but no handler can be attached yet during
			// construction, so no event is observed.
			BindingAccount = bindingAccount;
			OriginalCaption = originalCaption;
			OriginalDetail = originalDetail;
			this.caption = caption;
			this.detail = detail;
			this.statusType = statusType;
			this.infinite = infinite;
			this.maxProgress = maxProgress;
			// Progress is clamped to maxProgress, so 150 of 100 is stored as 100. When both end up
			// 0 they become 100; for example, progress 5 with max 0 clamps to 0 and then becomes
			// 100 of 100. A negative maximum is not adjusted.
			this.progress = Math.Min(progress, maxProgress);
			if (this.progress == 0 && this.maxProgress == 0) this.maxProgress = this.progress = 100;
		}

		/// <summary>
		/// These instances are shared by all operations. Each name must match its property name, or
		/// bindings will not refresh.
		/// </summary>
		private static readonly PropertyChangedEventArgs bindingAccountArgs = new("BindingAccount");
		private static readonly PropertyChangedEventArgs captionArgs = new("Caption");
		private static readonly PropertyChangedEventArgs detailArgs = new("Detail");
		private static readonly PropertyChangedEventArgs statusTypeArgs = new("StatusType");
		private static readonly PropertyChangedEventArgs infiniteArgs = new("Infinite");
		private static readonly PropertyChangedEventArgs maxProgressArgs = new("MaxProgress");
		private static readonly PropertyChangedEventArgs progressArgs = new("Progress");

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
