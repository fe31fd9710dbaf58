// The item models name the app's string resources AppLanguageResources.
global using AppLanguageResources = Jalvelix.Resources.AppResources;
