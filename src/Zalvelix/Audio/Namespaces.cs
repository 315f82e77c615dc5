// Namespace imported by SplashScreenServiceContextPlugin that holds no type (the audio service lives in Zalvelix.AudioServices).
namespace Zalvelix.Audio.Services { }
