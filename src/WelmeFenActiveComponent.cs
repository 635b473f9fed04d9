/// <summary>
/// Fixed layer numbers 12 and 14, plus an ordered set of robot component kinds.
/// </summary>
internal enum EnvironmentLayers {
    RobotConfigurationSensors = 12,
    RobotConfigurationWheels = 14
}

internal enum WelmeFenActiveComponent {
	WelmeFenTriSensor,
	WelmeFenWheels,
	WelmeFenMass,
	WelmeFenEncoder,
	WelmeFenMotor
}
