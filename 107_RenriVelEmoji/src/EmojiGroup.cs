/*
 * Builds a two-level tree of emoji categories. Each top-level category is a subclass of EmojiGroup
 * whose constructor fills Subgroups with leaf groups held in its own readonly fields. A leaf pairs
 * an EmojiGroupType value with a lowercase hyphenated name and keeps the empty list from the first
 * constructor. A category goes through the second constructor with a fresh list and a display
 * name. Because C# runs field initializers before the base constructor, every leaf already exists
 * when a derived constructor body adds it, and each new category instance creates its own leaf
 * objects.
 */
using System.Collections.Generic;

namespace RenriVel.Emoji
{
	/// <summary>
	/// Node of the tree: GroupType and Name are fixed at construction, and Subgroups is a mutable
	/// list whose reference cannot be swapped after construction.
	/// </summary>
	public class EmojiGroup
	{
		public string Name { get; }

		public EmojiGroupType GroupType { get; }

		/// <summary>
		/// The initializer runs for both constructors, so a leaf made with the two-argument
		/// constructor starts with an empty, non-null list.
		/// </summary>
		public List<EmojiGroup> Subgroups { get; } = new List<EmojiGroup>();

		/// <summary>
		/// Used for leaves; nothing checks that type and name belong together, so each pairing is
		/// only as consistent as its call site.
		/// </summary>
		public EmojiGroup(EmojiGroupType type, string name)
		{
			GroupType = type;
			Name = name;
		}
		public EmojiGroup(EmojiGroupType type, string name, List<EmojiGroup> subgroups)
		{
			GroupType = type;
			Name = name;
			// Stores the caller's list itself, replacing the one from the property initializer, so
			// later changes made through either reference are seen through both.
			Subgroups = subgroups;
		}
	}

	/// <summary>
	/// Category with fifteen leaves; each field and its Subgroups entry are the same object, so a
	/// leaf can be reached by name or by walking the list.
	/// </summary>
	public class SmileysEmotion : EmojiGroup
	{
		public readonly EmojiGroup FaceSmiling = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceSmiling, "face-smiling");
		public readonly EmojiGroup FaceAffection = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceAffection, "face-affection");
		public readonly EmojiGroup FaceTongue = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceTongue, "face-tongue");
		public readonly EmojiGroup FaceHand = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceHand, "face-hand");
		public readonly EmojiGroup FaceNeutralSkeptical = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceNeutralSkeptical, "face-neutral-skeptical");
		public readonly EmojiGroup FaceSleepy = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceSleepy, "face-sleepy");
		public readonly EmojiGroup FaceUnwell = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceUnwell, "face-unwell");
		public readonly EmojiGroup FaceHat = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceHat, "face-hat");
		public readonly EmojiGroup FaceGlasses = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceGlasses, "face-glasses");
		public readonly EmojiGroup FaceConcerned = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceConcerned, "face-concerned");
		public readonly EmojiGroup FaceNegative = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceNegative, "face-negative");
		public readonly EmojiGroup FaceCostume = new EmojiGroup(EmojiGroupType.SmileysEmotionFaceCostume, "face-costume");
		public readonly EmojiGroup CatFace = new EmojiGroup(EmojiGroupType.SmileysEmotionCatFace, "cat-face");
		public readonly EmojiGroup MonkeyFace = new EmojiGroup(EmojiGroupType.SmileysEmotionMonkeyFace, "monkey-face");
		public readonly EmojiGroup Emotion = new EmojiGroup(EmojiGroupType.SmileysEmotionEmotion, "emotion");

		/// <summary>
		/// Passes an empty list to the base so the body can fill it; the Add order here is the
		/// order anyone iterating Subgroups sees.
		/// </summary>
		public SmileysEmotion() : base(EmojiGroupType.SmileysEmotion, "Smileys & Emotion", new List<EmojiGroup>())
		{
			Subgroups.Add(FaceSmiling);
			Subgroups.Add(FaceAffection);
			Subgroups.Add(FaceTongue);
			Subgroups.Add(FaceHand);
			Subgroups.Add(FaceNeutralSkeptical);
			Subgroups.Add(FaceSleepy);
			Subgroups.Add(FaceUnwell);
			Subgroups.Add(FaceHat);
			Subgroups.Add(FaceGlasses);
			Subgroups.Add(FaceConcerned);
			Subgroups.Add(FaceNegative);
			Subgroups.Add(FaceCostume);
			Subgroups.Add(CatFace);
			Subgroups.Add(MonkeyFace);
			Subgroups.Add(Emotion);
		}
	}

	/// <summary>
	/// Sixteen leaves, added in field order, following the same pattern as SmileysEmotion.
	/// </summary>
	public class PeopleBody : EmojiGroup
	{
		public readonly EmojiGroup HandFingersOpen = new EmojiGroup(EmojiGroupType.PeopleBodyHandFingersOpen, "hand-fingers-open");
		public readonly EmojiGroup HandFingersPartial = new EmojiGroup(EmojiGroupType.PeopleBodyHandFingersPartial, "hand-fingers-partial");
		public readonly EmojiGroup HandSingleFinger = new EmojiGroup(EmojiGroupType.PeopleBodyHandSingleFinger, "hand-single-finger");
		public readonly EmojiGroup HandFingersClosed = new EmojiGroup(EmojiGroupType.PeopleBodyHandFingersClosed, "hand-fingers-closed");
		public readonly EmojiGroup Hands = new EmojiGroup(EmojiGroupType.PeopleBodyHands, "hands");
		public readonly EmojiGroup HandProp = new EmojiGroup(EmojiGroupType.PeopleBodyHandProp, "hand-prop");
		public readonly EmojiGroup BodyParts = new EmojiGroup(EmojiGroupType.PeopleBodyBodyParts, "body-parts");
		public readonly EmojiGroup Person = new EmojiGroup(EmojiGroupType.PeopleBodyPerson, "person");
		public readonly EmojiGroup PersonGesture = new EmojiGroup(EmojiGroupType.PeopleBodyPersonGesture, "person-gesture");
		public readonly EmojiGroup PersonRole = new EmojiGroup(EmojiGroupType.PeopleBodyPersonRole, "person-role");
		public readonly EmojiGroup PersonFantasy = new EmojiGroup(EmojiGroupType.PeopleBodyPersonFantasy, "person-fantasy");
		public readonly EmojiGroup PersonActivity = new EmojiGroup(EmojiGroupType.PeopleBodyPersonActivity, "person-activity");
		public readonly EmojiGroup PersonSport = new EmojiGroup(EmojiGroupType.PeopleBodyPersonSport, "person-sport");
		public readonly EmojiGroup PersonResting = new EmojiGroup(EmojiGroupType.PeopleBodyPersonResting, "person-resting");
		public readonly EmojiGroup Family = new EmojiGroup(EmojiGroupType.PeopleBodyFamily, "family");
		public readonly EmojiGroup PersonSymbol = new EmojiGroup(EmojiGroupType.PeopleBodyPersonSymbol, "person-symbol");

		public PeopleBody() : base(EmojiGroupType.PeopleBody, "People & Body", new List<EmojiGroup>())
		{
			Subgroups.Add(HandFingersOpen);
			Subgroups.Add(HandFingersPartial);
			Subgroups.Add(HandSingleFinger);
			Subgroups.Add(HandFingersClosed);
			Subgroups.Add(Hands);
			Subgroups.Add(HandProp);
			Subgroups.Add(BodyParts);
			Subgroups.Add(Person);
			Subgroups.Add(PersonGesture);
			Subgroups.Add(PersonRole);
			Subgroups.Add(PersonFantasy);
			Subgroups.Add(PersonActivity);
			Subgroups.Add(PersonSport);
			Subgroups.Add(PersonResting);
			Subgroups.Add(Family);
			Subgroups.Add(PersonSymbol);
		}
	}

	/// <summary>
	/// Two leaves, added in field order.
	/// </summary>
	public class Component : EmojiGroup
	{
		public readonly EmojiGroup SkinTone = new EmojiGroup(EmojiGroupType.ComponentSkinTone, "skin-tone");
		public readonly EmojiGroup HairStyle = new EmojiGroup(EmojiGroupType.ComponentHairStyle, "hair-style");
		
		public Component() : base(EmojiGroupType.Component, "Component", new List<EmojiGroup>())
		{
			Subgroups.Add(SkinTone);
			Subgroups.Add(HairStyle);
		}
	}

	/// <summary>
	/// Eight leaves, added in field order.
	/// </summary>
	public class AnimalsNature : EmojiGroup
	{
		public readonly EmojiGroup AnimalMammal = new EmojiGroup(EmojiGroupType.AnimalsNatureAnimalMammal, "animal-mammal");
		public readonly EmojiGroup AnimalBird = new EmojiGroup(EmojiGroupType.AnimalsNatureAnimalBird, "animal-bird");
		public readonly EmojiGroup AnimalAmphibian = new EmojiGroup(EmojiGroupType.AnimalsNatureAnimalAmphibian, "animal-amphibian");
		public readonly EmojiGroup AnimalReptile = new EmojiGroup(EmojiGroupType.AnimalsNatureAnimalReptile, "animal-reptile");
		public readonly EmojiGroup AnimalMarine = new EmojiGroup(EmojiGroupType.AnimalsNatureAnimalMarine, "animal-marine");
		public readonly EmojiGroup AnimalBug = new EmojiGroup(EmojiGroupType.AnimalsNatureAnimalBug, "animal-bug");
		public readonly EmojiGroup PlantFlower = new EmojiGroup(EmojiGroupType.AnimalsNaturePlantFlower, "plant-flower");
		public readonly EmojiGroup PlantOther = new EmojiGroup(EmojiGroupType.AnimalsNaturePlantOther, "plant-other");

		public AnimalsNature() : base(EmojiGroupType.AnimalsNature, "Animals & Nature", new List<EmojiGroup>())
		{
			Subgroups.Add(AnimalMammal);
			Subgroups.Add(AnimalBird);
			Subgroups.Add(AnimalAmphibian);
			Subgroups.Add(AnimalReptile);
			Subgroups.Add(AnimalMarine);
			Subgroups.Add(AnimalBug);
			Subgroups.Add(PlantFlower);
			Subgroups.Add(PlantOther);
		}
	}

	/// <summary>
	/// Eight leaves, added in field order.
	/// </summary>
	public class FoodDrink : EmojiGroup
	{
		public readonly EmojiGroup FoodFruit = new EmojiGroup(EmojiGroupType.FoodDrinkFoodFruit, "food-fruit");
		public readonly EmojiGroup FoodVegetable = new EmojiGroup(EmojiGroupType.FoodDrinkFoodVegetable, "food-vegetable");
		public readonly EmojiGroup FoodPrepared = new EmojiGroup(EmojiGroupType.FoodDrinkFoodPrepared, "food-prepared");
		public readonly EmojiGroup FoodAsian = new EmojiGroup(EmojiGroupType.FoodDrinkFoodAsian, "food-asian");
		public readonly EmojiGroup FoodMarine = new EmojiGroup(EmojiGroupType.FoodDrinkFoodMarine, "food-marine");
		public readonly EmojiGroup FoodSweet = new EmojiGroup(EmojiGroupType.FoodDrinkFoodSweet, "food-sweet");
		public readonly EmojiGroup Drink = new EmojiGroup(EmojiGroupType.FoodDrinkDrink, "drink");
		public readonly EmojiGroup Dishware = new EmojiGroup(EmojiGroupType.FoodDrinkDishware, "dishware");

		public FoodDrink() : base(EmojiGroupType.FoodDrink, "Food & Drink", new List<EmojiGroup>())
		{
			Subgroups.Add(FoodFruit);
			Subgroups.Add(FoodVegetable);
			Subgroups.Add(FoodPrepared);
			Subgroups.Add(FoodAsian);
			Subgroups.Add(FoodMarine);
			Subgroups.Add(FoodSweet);
			Subgroups.Add(Drink);
			Subgroups.Add(Dishware);
		}
	}
}
