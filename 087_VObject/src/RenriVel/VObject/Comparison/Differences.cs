/*
 * Computes the list of differences between two versions of a calendar component tree, covering
 * properties, their parameters and nested subcomponents. CompareComponents pairs each new property
 * with a base one and reports value changes, additions and removals. It passes each matched pair
 * to CompareParameters, then pairs subcomponents by identity keys and recurses into each matched
 * pair with the same ignore lists. Anything left unpaired on the base side is reported as removed.
 * CompareParameters treats an absent parameter the same as one carrying its default from
 * defaultParameterValues, and each finding becomes a Difference record that holds both the new and
 * the old side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.VObject.CalendarComponents;

namespace RenriVel.VObject.Comparison
{
    public class ComponentComparer
    {
        /// <summary>
        /// Default parameter values per property, keyed first by exact property name and then by
        /// parameter name. A parameter present on only one side is not reported when its value
        /// equals the default here, ignoring case. Both dictionaries use the default case-sensitive
        /// string comparer, so only a property named exactly ATTENDEE gets defaults.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> defaultParameterValues;

        static ComponentComparer()
        {
            defaultParameterValues = new Dictionary<string, Dictionary<string, string>>()
            {
                {
                    "ATTENDEE", new Dictionary<string, string>() { 
						{ "CUTYPE", "INDIVIDUAL" }, 
						{ "ROLE", "REQ-PARTICIPANT" }, 
						{ "PARTSTAT", "NEEDS-ACTION" }
					}
                }
            };
        }

        /// <summary>
        /// Returns findings in this order: property findings in new-property order, then removed
        /// properties, then subcomponent findings (including recursive ones), then removed
        /// subcomponents. Null ignore lists become empty arrays, and names are checked against them
        /// with case-sensitive array Contains.
        /// </summary>
        public static List<Difference> CompareComponents(Component baseComponent,
            Component newComponent,
            string[] ignoredComponents = null,
            string[] ignoredProperties = null,
            string[] ignoredParameters = null)
        {
            ignoredComponents = ignoredComponents ?? new string[0];
            ignoredProperties = ignoredProperties ?? new string[0];
            ignoredParameters = ignoredParameters ?? new string[0];

            var differences = new List<Difference>();
            // Copy of the base properties; each pairing removes its match, so whatever is left
            // after the loop is reported as removed.
            var remainingProperties = new List<Property>(baseComponent.Properties);

            foreach (var newProperty in newComponent.Properties)
            {
                if (!ignoredProperties.Contains(newProperty.Name))
                {
                    // Stays null unless a base counterpart is found; if it is still null after
                    // either branch, the property is reported as added.
                    Property baseProperty = null;

                    // Most properties can only occur once
                    // Only compare by value for non-unique ones
                    if (newComponent.Properties.FindAll<Property>(newProperty.Name).Count() <= 1 &&
                        baseComponent.Properties.FindAll<Property>(newProperty.Name).Count() <= 1)
                    {
                        // Both sides have at most one property of this name, so the name alone
                        // pairs them and a differing value is reported as a change.
                        baseProperty = baseComponent.Properties.Find<Property>(newProperty.Name);
                        if (baseProperty != null)
                        {
                            remainingProperties.Remove(baseProperty);

                            // Ordered element-wise comparison of the value lists; parameters are
                            // compared below even when the values are equal.
                            if (!newProperty.Values.SequenceEqual(baseProperty.Values))
                            {
                                differences.Add(new Difference(DifferenceType.PropertyValueChanged,
                                        newComponent,
                                        baseComponent,
                                        newProperty,
                                        baseProperty));
                            }

                            differences.AddRange(CompareParameters(newComponent, baseComponent, baseProperty, newProperty, ignoredParameters));
                        }
                    }
                    else
                    {
                        // Repeatable properties are paired only by case-insensitive name plus
                        // identical values, so an edited value shows up as a removal and an
                        // addition. Example: base ATTENDEE values A and B, new values A and C. A
                        // pairs with A and its parameters are compared, C finds no match and is
                        // added, and B stays in remainingProperties and is reported as removed.
                        foreach (var remainingProperty in baseComponent.Properties)
                        {
                            if (remainingProperty.Name.Equals(newProperty.Name, StringComparison.OrdinalIgnoreCase) &&
                                newProperty.Values.SequenceEqual(remainingProperty.Values))
                            {
                                baseProperty = remainingProperty;
                                remainingProperties.Remove(baseProperty);
                                
                                differences.AddRange(CompareParameters(newComponent, baseComponent, baseProperty, newProperty, ignoredParameters));
                                
                                // Stops at the first match, so one new property pairs with at most
                                // one base property.
                                break;
                            }
                        }
                    }
                    
                    if (baseProperty == null)
                    {
                        differences.Add(new Difference(DifferenceType.PropertyAdded,
                            newComponent,
                            baseComponent,
                            newProperty,
                            null));
                    }
                }
            }

            // Properties with ignored names are skipped here as well, since they were never taken
            // out of the copy.
            foreach (var remaingProperty in remainingProperties)
            {
                if (!ignoredProperties.Contains(remaingProperty.Name))
                {
                    differences.Add(new Difference(DifferenceType.PropertyRemoved, newComponent, baseComponent, null, remaingProperty));
                }
            }

            // Same leftover technique as for properties: base subcomponents that are never paired
            // end up reported as removed.
            var remainingComponents = new List<Component>(baseComponent.Components);

            foreach (var subComponent in newComponent.Components)
            {
                if (!ignoredComponents.Contains(subComponent.Name))
                {
                    // Identity test for a base candidate of the same name. VTIMEZONE pairs by
                    // equal non-null Id. VEVENT and VTODO pair by equal Uid plus either equal
                    // RecurrenceIds or both absent, so each recurrence override pairs separately.
                    // VALARM pairs by equal non-null Action and Trigger. Any other name never
                    // matches, so such subcomponents always appear as added and their base
                    // counterparts as removed.
                    Predicate<Component> matchingPredicate = c =>
                    {
                        switch (subComponent.Name.ToUpper())
                        {
                            case "VTIMEZONE":
                                {
                                    // The casts assume components with this name have these types;
                                    // the name check in the FirstOrDefault filter ensures the
                                    // candidate has the same name as subComponent.
                                    var timeZone = (VObject.CalendarComponents.TimeZone)subComponent;
                                    var candidate = (VObject.CalendarComponents.TimeZone)c;

                                    return
                                        timeZone.Id != null && candidate.Id != null &&
                                        timeZone.Id.Equals(candidate.Id);
                                }

                            case "VTODO":
                            case "VEVENT":
                                {
                                    var scheduleComponent = (ScheduleComponent)subComponent;
                                    var candidate = (ScheduleComponent)c;

                                    if (!scheduleComponent.Uid.Equals(candidate.Uid))
                                        return false;

                                    if (scheduleComponent.RecurrenceId != null && candidate.RecurrenceId != null)
                                        return scheduleComponent.RecurrenceId.Equals(candidate.RecurrenceId);
                                    else
                                        return scheduleComponent.RecurrenceId == null && candidate.RecurrenceId == null;
                                }

                            case "VALARM":
                                {
                                    var alarm = (Alarm)subComponent;
                                    var candidate = (Alarm)c;

                                    if (alarm.Action == null || candidate.Action == null)
                                        return false;

                                    if (alarm.Trigger == null || candidate.Trigger == null)
                                        return false;

                                    return
                                        alarm.Action.Equals(candidate.Action) &&
                                        alarm.Trigger.Equals(candidate.Trigger);
                                }
                        }

                        return false;
                    };

                    // Name equality is checked before the predicate, so the predicate only sees
                    // candidates with the same name; the first match wins.
                    Component baseSubComponent = baseComponent.Components.FirstOrDefault(c => c.Name == subComponent.Name && matchingPredicate(c));
                    if (baseSubComponent != null)
                    {
                        remainingComponents.Remove(baseSubComponent);
                        // Arguments go in base-then-new order to match the parameter order, and
                        // the ignore lists flow down unchanged.
                        differences.AddRange(CompareComponents(baseSubComponent, subComponent, ignoredComponents, ignoredProperties, ignoredParameters));
                    }
                    else
                    {
                        differences.Add(new Difference(DifferenceType.ComponentAdded, subComponent, null));
                    }
                }
            }

            foreach (var remainingComponent in remainingComponents)
            {
                if (!ignoredComponents.Contains(remainingComponent.Name))
                {
                    differences.Add(new Difference(DifferenceType.ComponentRemoved, null, remainingComponent));
                }
            }

            return differences;
        }

        /// <summary>
        /// Pairs parameters by name only and reports changed string values, additions and removals;
        /// new-side parameters with ignored names are skipped. Example: a new ATTENDEE has
        /// ROLE=REQ-PARTICIPANT and the base has no ROLE. The default table holds that value, so no
        /// ParameterAdded is produced.
        /// </summary>
        public static ICollection<Difference> CompareParameters(Component baseComponent,
            Component newComponent,
            Property baseProperty,
            Property newProperty,
            IList<string> ignoredParameters)
        {
            var differences = new List<Difference>();

            // Copy of the base parameters; entries paired by name are removed, and the rest are
            // reported as removed unless they hold the default value.
            var remainingParameters = new List<Parameter>(baseProperty.Parameters);

            foreach (var newParameter in newProperty.Parameters)
            {
                if (!ignoredParameters.Contains(newParameter.Name))
                {
                    var baseParameter = baseProperty.Parameters.Find<Parameter>(newParameter.Name);
                    if (baseParameter != null)
                    {
                        remainingParameters.Remove(baseParameter);

                        // Values are compared as strings with case-sensitive Equals, unlike the
                        // default check, which ignores case.
                        if (!newParameter.Value.Equals(baseParameter.Value))
                        {
                            differences.Add(new Difference(DifferenceType.ParameterValueChanged, newComponent, baseComponent, newProperty, baseProperty, newParameter, baseParameter));
                        }
                    }
                    else
                    {
                        Dictionary<string, string> propertyParams;
                        string defaultValue;
                        // Reported as added unless the property has a defaults entry for this
                        // parameter and the value equals it, ignoring case. Each failed
                        // TryGetValue short-circuits straight to reporting.
                        if (!defaultParameterValues.TryGetValue(newProperty.Name, out propertyParams) || !propertyParams.TryGetValue(newParameter.Name, out defaultValue) || !newParameter.Value.Equals(defaultValue, StringComparison.OrdinalIgnoreCase))
                        {
                            differences.Add(new Difference(DifferenceType.ParameterAdded, newComponent, baseComponent, newProperty, baseProperty, newParameter, null));
                        }
                    }
                }
            }

            foreach (var remainingParameter in remainingParameters)
            {
                Dictionary<string, string> propertyParams;
                string defaultValue;
                // Same default rule for parameters that only the base side has; the lookup uses
                // the new property's name.
                if (!defaultParameterValues.TryGetValue(newProperty.Name, out propertyParams) || !propertyParams.TryGetValue(remainingParameter.Name, out defaultValue) || !remainingParameter.Value.Equals(defaultValue, StringComparison.OrdinalIgnoreCase))
                {
                    differences.Add(new Difference(DifferenceType.ParameterRemoved, newComponent, baseComponent, newProperty, baseProperty, null, remainingParameter));
                }
            }

            return differences;
        }
    }

    /// <summary>
    /// One finding from the comparison. Which fields are set depends on the constructor used
    /// (component, property or parameter level); unset fields stay null. The new side goes in
    /// Component, Property and Parameter, and the base side in the Old fields.
    /// </summary>
    public class Difference
    {
        public DifferenceType Type { get; private set; }
        public Property Property { get; private set; }
        public Property OldProperty { get; private set; }
        public Parameter Parameter { get; private set; }
        public Parameter OldParameter { get; private set; }
        public Component Component { get; private set; }
        public Component OldComponent { get; private set; }

        public Difference(DifferenceType differenceType, Component component, Component oldComponent, Property property, Property oldProperty)
        {
            Type = differenceType;
            Component = component;
            OldComponent = oldComponent;
            Property = property;
            OldProperty = oldProperty;
        }

        public Difference(DifferenceType differenceType, Component component, Component oldComponent, Property property, Property oldProperty, Parameter parameter, Parameter oldParameter)
        {
            Type = differenceType;
            Component = component;
            OldComponent = oldComponent;
            Property = property;
            OldProperty = oldProperty;
            Parameter = parameter;
            OldParameter = oldParameter;
        }

        public Difference(DifferenceType differenceType, Component component, Component oldComponent)
        {
            Type = differenceType;
            Component = component;
            OldComponent = oldComponent;
        }

        public override string ToString()
        {
            // Prints the type, then the component, property and parameter names, preferring the
            // new side and falling back to the old one or an empty field. Example: a removed
            // VALARM gives its type, VALARM, and two empty fields separated by spaces.
            return Type.ToString() + " " +
                (Component != null ? Component.Name : (OldComponent != null ? OldComponent.Name : "")) + " " +
                (Property != null ? Property.Name : (OldProperty != null ? OldProperty.Name : "")) + " " +
                (Parameter != null ? Parameter.Name : (OldParameter != null ? OldParameter.Name : ""));
        }
    }
}
