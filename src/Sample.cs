/*
 * Names the sample programs by topic, from abstract methods to while loops, with EOF as the last
 * member.
 */
namespace CPlusToVBConverter;
internal enum Sample
{
	AbstractMethods, Arrays, Collections, ConditionalOperator, ConstructorsAndDestructors, DeclspecProperties, DefaultParameterValues, DefinesSample, ForLoops, Indexers, Inheritance, ModernCPlus, Operators, Switch, TypeDefSamples, VariableParams, WhileLoops, EOF,
}
