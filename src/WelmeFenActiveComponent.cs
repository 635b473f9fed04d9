internal enum EnvironmentLayers {
    RobotConfigurationSensors = 12,
    RobotConfigurationWheels = 14
}

/// <summary>
/// Members number from zero in declaration order; reordering changes stored values.
/// </summary>
internal enum WelmeFenActiveComponent {
	WelmeFenTriSensor,
	WelmeFenWheels,
	WelmeFenMass,
	WelmeFenEncoder,
	WelmeFenMotor
}
