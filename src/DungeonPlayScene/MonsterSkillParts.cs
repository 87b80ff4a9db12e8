/*
 * Holds a monster skill part's numeric parameters as ValueFloat entries, filled from the
 * constructor's float array with one entry per input value.
 */
using UnityEngine;
using System;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスターのスキルパーツ
	/// </summary>
    public class MonsterSkillParts : SkillParts
	{
		protected Evlalin.ValueFloat[] _parameters;
		
		
		public MonsterSkillParts(uint partsID,float[] parameters,Monster owner) : base(partsID,owner,Action.ActionType.MonsterSkill)
		{
			_parameters = new Evlalin.ValueFloat[parameters.Length];
			for(int i = 0;i < _parameters.Length;i ++){
				_parameters[i].value = parameters[i];
			}
		}
	}
}
