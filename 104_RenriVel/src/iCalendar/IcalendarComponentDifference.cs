/*
 * Immutable record of one difference between two iCalendar components: its kind, the property and
 * parameter involved, and their old values. All fields are set once in the constructor and exposed
 * read-only.
 */
using RenriVel.iCalendar;

namespace RenriVel.iCalendar
{
	public class IcalendarComponentDifference
	{
		private readonly IcalendarComponentDifferenceType differenceType;
		
		private readonly IProperty property;
		private readonly IProperty oldValuesProperty;
		
		private readonly IParameter parameter;
		private readonly IParameter oldValuesParameter;

		public IcalendarComponentDifferenceType DifferenceType
		{
			get { return differenceType; }
		}

		public IProperty Property
		{
			get { return property; }
		}

		public IProperty OldValuesProperty
		{
			get { return oldValuesProperty; }
		}

		public IParameter Parameter
		{
			get { return parameter; }
		}

		public IParameter OldValuesParameter
		{
			get { return oldValuesParameter; }
		}

		/// <summary>
		/// The caller chooses which property and parameter slots to fill for the given difference
		/// type. The constructor checks nothing and stores nulls as given.
		/// </summary>
		public IcalendarComponentDifference(IcalendarComponentDifferenceType differenceType, IProperty property, IProperty oldValuesProperty, IParameter parameter, IParameter oldValuesParameter)
		{
			this.differenceType = differenceType;
			
			this.property = property;
			this.oldValuesProperty = oldValuesProperty;

			this.parameter = parameter;
			this.oldValuesParameter = oldValuesParameter;
		}
	}
}
