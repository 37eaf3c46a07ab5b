// PSTWriter.cs imports both TORTEZA.Writer and System.Windows.Forms, which each hold a CreateParams: the writer's is meant.
global using CreateParams = TORTEZA.Writer.CreateParams;
