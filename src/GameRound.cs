using System.Collections.Generic;

// One game consists of 5 rounds
public class GameRound
{
	// A value from 0 -> 4 giving a serie
	public int AnimalSeries;
	// A value from 0 -> 4 giving the model in the serie
	public int Model_Code;
	// SO IT GIVES THE PATH OF THE ANIMAL
	// DEFAULT VALUE IF YOU EDIT HERE !!!
	public int ChoicesCount = 5;

	// n instanciated choices
	public List<int> Choices = new List<int>();

	public GameRound()
	{
		AnimalSeries = 0;
		Model_Code = -1;
		// The defaults hold ChoicesCount entries of -1, meaning unset; the count must be set
		// before this loop runs.
		for(int i = 0; i < ChoicesCount ; i++)
		{
			Choices.Add(-1);
		}
	}

	public GameRound(int animal, int modelCode, List<int> choices)
	{
		AnimalSeries = animal;
		Model_Code = modelCode;
		Choices.AddRange(choices);
		// The count follows the list supplied, so it can differ from the default of 5.
		ChoicesCount = Choices.Count;
	}
}
