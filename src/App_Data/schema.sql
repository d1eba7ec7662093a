-- The Test Category page's tables and stored procedure on MariaDB; safe to load again.
CREATE TABLE IF NOT EXISTS tbTestCategory (
  TestCatId INT AUTO_INCREMENT PRIMARY KEY,
  TestCatNm VARCHAR(100) NOT NULL,
  TestCatDescription VARCHAR(500),
  Quantity INT -- 1 = Single, 2 = Multiple
);

-- The tests that refer to a category: a category with a test is in use and is not deleted.
CREATE TABLE IF NOT EXISTS tbTest (
  TestId INT AUTO_INCREMENT PRIMARY KEY,
  TestNm VARCHAR(100) NOT NULL,
  TestCatId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS tbAuditData (
  AuditId INT AUTO_INCREMENT PRIMARY KEY,
  UserId INT NOT NULL,
  AuditDateTime VARCHAR(20) NOT NULL,
  ActionCategory INT NOT NULL,
  RecordId INT NOT NULL,
  Operation VARCHAR(150),
  ActionComment INT NOT NULL,
  Status VARCHAR(50)
);

DROP PROCEDURE IF EXISTS sp_tbTestCategory;
DELIMITER //
-- flag 1 add, 2 list, 3 details, 4 delete, 5 update. Columns are qualified with the alias c, since
-- an unqualified name means the parameter of that name.
CREATE PROCEDURE sp_tbTestCategory(IN flag INT, IN TestCatId INT, IN TestCatNm VARCHAR(100),
  IN TestCatDescription VARCHAR(500), IN Quantity INT,
  OUT ResultId VARCHAR(150), OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
  IF flag = 1 THEN
    IF EXISTS (SELECT 1 FROM tbTestCategory c WHERE c.TestCatNm = TestCatNm) THEN
      SET ResultId = '2';
    ELSE
      INSERT INTO tbTestCategory (TestCatNm, TestCatDescription, Quantity) VALUES (TestCatNm, TestCatDescription, Quantity);
      SET ResultId = '1', OutParaID = LAST_INSERT_ID(), OutParaTable = 'tbTestCategory';
    END IF;
  ELSEIF flag = 2 THEN
    SELECT c.TestCatId, c.TestCatNm, c.TestCatDescription, c.Quantity FROM tbTestCategory c ORDER BY c.TestCatId;
  ELSEIF flag = 3 THEN
    SELECT c.TestCatId, c.TestCatNm, c.TestCatDescription, c.Quantity FROM tbTestCategory c WHERE c.TestCatId = TestCatId;
  ELSEIF flag = 4 THEN
    IF EXISTS (SELECT 1 FROM tbTest t WHERE t.TestCatId = TestCatId) THEN
      SET ResultId = '1';
    ELSE
      DELETE c FROM tbTestCategory c WHERE c.TestCatId = TestCatId;
      SET ResultId = '0', OutParaID = TestCatId, OutParaTable = 'tbTestCategory';
    END IF;
  ELSEIF flag = 5 THEN
    IF EXISTS (SELECT 1 FROM tbTestCategory c WHERE c.TestCatNm = TestCatNm AND c.TestCatId <> TestCatId) THEN
      SET ResultId = '2';
    ELSE
      UPDATE tbTestCategory c SET c.TestCatNm = TestCatNm, c.TestCatDescription = TestCatDescription, c.Quantity = Quantity
        WHERE c.TestCatId = TestCatId;
      SET ResultId = '1', OutParaID = TestCatId, OutParaTable = 'tbTestCategory';
    END IF;
  END IF;
END//
DELIMITER ;
