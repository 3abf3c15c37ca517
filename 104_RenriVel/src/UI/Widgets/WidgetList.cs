/*
 * Reads every widget record from a database repository built on Program.DataStore and wraps each
 * one in a WidgetPattern tied to that repository, and also adds and removes records. A
 * WidgetPattern and its WidgetLocation share one record. Each setter changes the field first and
 * then saves only that column, and it saves only when the record's Oid is nonzero. A pattern made
 * with the four-argument constructor therefore stays in memory until AddWidget stores it and
 * attaches the repository. A Column of -1 means the widget is hidden.
 */
namespace RenriVel.UI.Widgets {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using RenriVel.Storage.Data;
	using RenriVel.Storage.Query;
	using RenriVel.Storage.Widget;
	using RenriVel.Storage.Widget.Data;

	public class WidgetList: IEnumerable<WidgetPattern>, IDisposable {

		private DbWidgetRepository widgetRepository;

		public WidgetList() {
			this.widgetRepository = new DbWidgetRepository(Program.DataStore, "");
		}

		public IEnumerator<WidgetPattern> GetEnumerator() {
			// The repository is queried again on each enumeration, so each pass yields new
			// WidgetPattern objects rather than cached ones.
			foreach(IWidgetRepositoryItem widget in this.widgetRepository.Find(null)) {
				yield return new WidgetPattern(this.widgetRepository, widget);
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		public void AddWidget(WidgetPattern widget) {
			// The pattern takes the item that Add returns and gets the repository, so its later
			// setters can persist changes.
			widget.repositoryItem = this.widgetRepository.Add<IWidgetRepositoryItem>(null, new IWidgetRepositoryItem[] { widget.repositoryItem }).First();
			widget.widgetRepository = this.widgetRepository;
		}

		public void RemoveWidget(WidgetPattern widget) {
			this.widgetRepository.Remove<IWidgetRepositoryItem>(null, new IWidgetRepositoryItem[] { widget.repositoryItem });
		}

		public void Dispose() {
			this.widgetRepository.Dispose();
		}
	}

    public class WidgetLocation {

		private IRepository<IWidgetRepositoryItem> widgetRepository;
		
		internal IWidgetRepositoryItem repositoryItem;

        public int Column {
            get { return this.repositoryItem.Column; }
            set { 
				this.repositoryItem.Column = value;
				// An Oid of 0 means the item is not stored yet, and a pattern in that state may
				// have no repository. Only the in-memory value changes then.
				if(this.repositoryItem.Oid != 0) {
					this.widgetRepository.ModifyItem(this.repositoryItem, "column");
				}
			}
        }

        public int Order {
            get { return this.repositoryItem.Order; }
            set { 
				this.repositoryItem.Order = value;
				if(this.repositoryItem.Oid != 0) {
					this.widgetRepository.ModifyItem(this.repositoryItem, "order");
				}
			}
        }

        public int Height {
            get { return this.repositoryItem.Height; }
            set { 
				this.repositoryItem.Height = value;
				if(this.repositoryItem.Oid != 0) {
					this.widgetRepository.ModifyItem(this.repositoryItem, "height");
				}
			}
        }

		public WidgetLocation(IRepository<IWidgetRepositoryItem> widgetRepository, IWidgetRepositoryItem repositoryItem) {
			this.widgetRepository = widgetRepository;
			this.repositoryItem = repositoryItem;
		}
    }

	public class WidgetPattern {

		internal IRepository<IWidgetRepositoryItem> widgetRepository;

		internal IWidgetRepositoryItem repositoryItem;

		private WidgetLocation location;
		public WidgetLocation Location {
			get { 
				// The location is cached and is built only for a shown widget. While Column is -1
				// this returns null.
				if(this.location == null && this.repositoryItem.Column != -1) {
					this.location = new WidgetLocation(this.widgetRepository, this.repositoryItem);
				}

				return this.location;
			}
		}

		public WidgetType Type {
			get { return this.repositoryItem.Type; }
		}

		public string Title {
			get { return this.repositoryItem.Title; }
			set { 
				this.repositoryItem.Title = value;
				if(this.repositoryItem.Oid != 0) {
					this.widgetRepository.ModifyItem(this.repositoryItem, "title");
				}
			}
		}

		public string Name {
			get { return this.repositoryItem.Name; }
			set { 
				this.repositoryItem.Name = value;
				if(this.repositoryItem.Oid != 0) {
					this.widgetRepository.ModifyItem(this.repositoryItem, "name");
				}
			}
		}

		public string Properties {
			get { return this.repositoryItem.Properties; }
			set {
				this.repositoryItem.Properties = value;
				if(this.repositoryItem.Oid != 0) {
					this.widgetRepository.ModifyItem(this.repositoryItem, "properties");
				}
			}
		}

		public bool Enabled {
			get { return this.repositoryItem.Column != -1; }
		}

		/// <summary>
		/// Example: ShowPattern(1, 3) sets Column 1, Order 3 and the fixed default Height 250, then
		/// saves all three fields in one ModifyItem call.
		/// </summary>
		public void ShowPattern(int column, int order) {
			this.repositoryItem.Column = column;
			this.repositoryItem.Order = order;
			this.repositoryItem.Height = 250;

			if(this.repositoryItem.Oid != 0) {
				this.widgetRepository.ModifyItem(this.repositoryItem, new string[] { "column", "order", "height" });
			}
		}

		public void HidePattern() {
			this.repositoryItem.Column = -1;
			if(this.repositoryItem.Oid != 0) {
				this.widgetRepository.ModifyItem(this.repositoryItem, "column");
			}
			// The cached location is cleared so that later reads of Location return null while the
			// widget stays hidden.
			this.location = null;
		}

		public WidgetPattern(IRepository<IWidgetRepositoryItem> widgetRepository, IWidgetRepositoryItem repositoryItem) {
			this.widgetRepository = widgetRepository;
			this.repositoryItem = repositoryItem;
		}

		public WidgetPattern(string name, string title, WidgetType type, string properties) {
			// No repository is set here. Until AddWidget supplies one and swaps in a stored item,
			// setters only change memory.
			this.repositoryItem = new WidgetRepositoryItem(name, type, title, properties, -1, 0, 0);
		}

		public override string ToString() {
			return this.Name;
		}

		/// <summary>
		/// Two patterns are equal when their items have the same Oid, so any two unsaved patterns
		/// with Oid 0 compare equal.
		/// </summary>
		public override bool Equals(object obj) {
			if(obj is WidgetPattern) {
				return ((WidgetPattern)obj).repositoryItem.Oid.Equals(this.repositoryItem.Oid);
			}
			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static bool operator == (WidgetPattern a, WidgetPattern b) {
			// The cast to object avoids calling this operator again and recursing.
			if((object)a == null) {
				return (object)b == null;
			}
			return a.Equals(b);
		}

		public static bool operator != (WidgetPattern a, WidgetPattern b) {
			return !(a == b);
		}
	}
}
