internal class _g4082 : _g2818
{
	public _g4082(string name, string fullName, _g222 kind, _g609 typeDetails, System.Collections.Generic.List<Copyright_LorriVik_g356> parameters, System.Collections.Generic.List<string> modifiers) : base(name, fullName, kind, modifiers, typeDetails, parameters)
	{}

	public void _g4083(string declaration)
	{
		string funcName = Copyright_LorriVik_g611._g674(declaration);
		if (funcName == "operator ()")
		{
			_g2833 = true;
			return;
		}
		if (funcName == "operator =")
		{
			_g2834 = true;
			return;
		}
		if (funcName == "operator !")
		{
			_g2830 = true;
			return;
		}
		if (funcName == "operator ->")
		{
			_g2832 = true;
			_g4148._g4039._g963();
			return;
		}
		if (funcName == "operator *")
		{
			int argsStart = Copyright_LorriVik_g2886._g2895(declaration, "operator *");
			int parenPos = declaration.IndexOf('(', argsStart);
			if (parenPos > -1 && _g172._g178(declaration, parenPos).Length == 0)
			{
				Copyright_LorriVik_g2831 = true;
				_g4148._g4039._g963();
			}
		}
	}
}
